/*
 * Base class exposing a private Monitor lock; each Lock needs a matching Unlock on the same
 * thread.
 */
namespace UniLib
{
    public class SharedObject
    {
        private readonly object _lockObject = new object();
        
        public void Lock()
        {
            System.Threading.Monitor.Enter(_lockObject);
        }

        public void Unlock()
        {
            System.Threading.Monitor.Exit(_lockObject);
        }

        
    }
}
