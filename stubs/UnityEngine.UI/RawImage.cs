// Stand-in for UnityEngine.UI's RawImage: holds its texture; UIPrinter prints the texture name.
namespace UnityEngine.UI
{
    public partial class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }
    }
}
