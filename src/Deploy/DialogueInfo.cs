/*
 * Holds one dialogue entry; Outline.DialogueInfo keeps a list of these.
 */
namespace BeldeVia.Deploy
{
    public class DialogueInfo
    {
        public uint ShowTime;
        public int ShowType;
        public string TalkValue;
    }
}
