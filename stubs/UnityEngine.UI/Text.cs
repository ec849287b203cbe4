// Stand-in for UnityEngine.UI's Text: holds the string and its style; UIPrinter prints it.
namespace UnityEngine.UI
{
    public partial class Text : Graphic
    {
        public string text = string.Empty;
        public Font font;
        public int fontSize = 14;
        public bool resizeTextForBestFit;
    }
}
