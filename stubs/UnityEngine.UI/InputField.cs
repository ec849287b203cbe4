// Stand-in for UnityEngine.UI's InputField: holds the text and shows it in its textComponent (no typing here).
namespace UnityEngine.UI
{
    public partial class InputField : Selectable
    {
        [SerializeField] private Text m_TextComponent;
        [SerializeField] private string m_Text = string.Empty;

        /// <summary>The Text that displays the value (a child in the view: `textComponent = @Text:Text`).</summary>
        public Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; if (value != null) value.text = m_Text; }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? string.Empty;
                if (m_TextComponent != null) m_TextComponent.text = m_Text;
            }
        }
    }
}
