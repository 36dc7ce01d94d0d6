namespace UniLib
{
    /// <summary>
    /// Kind of a PipeData message.
    /// </summary>
    public enum MessageType
    {
    }
}
