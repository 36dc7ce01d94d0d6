/*
 * Message record holding a Type, text Content and a Timestamp set to local time at construction.
 * ToString renders 24-hour time, type and content.
 */
using System;
using Newtonsoft.Json;

namespace UniLib
{
    public class PipeData
    {
        public MessageType Type { get; set; }
        public string Content { get; set; }
        public DateTime Timestamp { get; set; } = DateTime.Now;

        public PipeData()
        {
            
        }

        public PipeData(MessageType type, string content)
        {
            this.Type = type;
            this.Content = content;
        }

        public override string ToString()
        {
            return $"[{Timestamp:HH:mm:ss}] [{Type}] {Content}";
        }

        
    }
}
