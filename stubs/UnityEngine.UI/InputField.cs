// Stand-in for UnityEngine.UI's InputField: holds the text (typed by the host: EngineHost.Type) and shows it in its textComponent.
namespace UnityEngine.UI
{
    public partial class InputField : Selectable
    {
        /// <summary>The Text that displays the value (a child in the view: `textComponent = @Text:Text`).</summary>
        public Text textComponent;
        [SerializeField] string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? string.Empty;
                if (textComponent != null) textComponent.text = m_Text;
            }
        }
    }
}
