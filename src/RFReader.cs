/*
 * Thread-safe FIFO of strings. Enqueue and Dequeue both take the inherited SharedObject lock, and
 * Dequeue returns an empty string when nothing is queued.
 */
using System.Collections.Generic;
using UniLib;

public class RFReader : SharedObject
{
    private Queue<string> _queue;

    public RFReader()
    {
        _queue = new Queue<string>();
    }

    ~RFReader()
    {
        
    }

    public void Enqueue(string item)
    {
        Lock();
        _queue.Enqueue(item);
        Unlock();
    }

    public string Dequeue()
    {
        string item = "";
        Lock();
        if(_queue.Count > 0)
        {
            item = _queue.Dequeue();
        }
        Unlock();
        return item;
    }    

    
}
