// Stand-in for UnityEngine.UI's Image: holds its sprite, fill and type; UIPrinter prints the sprite name.
namespace UnityEngine.UI
{
    public partial class Image : Graphic
    {
        public enum Type { Simple, Filled }

        public Sprite sprite;
        public Type type;
        [SerializeField] float m_FillAmount = 1f;

        /// <summary>Clamped to 0..1 (only shows for type Filled).</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        /// <summary>Placeholder sprites have no pixel size, so the RectTransform keeps its size.</summary>
        public void SetNativeSize()
        {
        }
    }
}
