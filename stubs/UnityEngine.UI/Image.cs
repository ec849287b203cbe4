// Stand-in for UnityEngine.UI's Image: holds its sprite, fill and type; UIPrinter prints the sprite name.
namespace UnityEngine.UI
{
    public partial class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Type type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        /// <summary>Clamped to 0..1 (only shows for type Filled).</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        /// <summary>Placeholder sprites have no pixel size, so the RectTransform keeps its size.</summary>
        public void SetNativeSize()
        {
        }
    }
}
