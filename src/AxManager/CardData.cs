/*
 * Plain property bag pairing an int idx and int value with a string cid.
 */
namespace AxManager
{
    public class CardData
    {
        public int idx { get; set; }
        public string cid { get; set; }
        public int value { get; set; }
        
    }
}
