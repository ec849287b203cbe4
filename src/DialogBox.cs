/*
 * A reusable dialog that SetDialogBox shows and fills from a DialogBoxData. An empty B label
 * switches it to a one-button layout with A centered. Awake records the two-button positions and
 * size so that switch can be undone. Start sends clicks on A, B and Close to one handler, which
 * plays a click sound, maps A to 1 and B or Close to 2, hides the dialog, and passes the index to
 * the data's callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogBox : MonoBehaviour
{
    public Image ImgBackGround;
    public Image ImgDialogBoxBG;
    public Text Txt_Title = null;
    public Button Btn_A = null;
    public Button Btn_B = null;
    public Button Btn_Close = null;
    /// <summary>
    /// Holds the data from the latest SetDialogBox call; the click handler reads its callback.
    /// </summary>
    public DialogBoxData _dialogBoxData = null;

    // The two-button layout as the view sets it, put back when B has text again.
    private Vector3 TitlePos;
    private Vector3 BtnAPos;
    private Vector2 BtnASize;

    /// <summary>
    /// Runs before any layout change when the object starts inactive, because SetDialogBox
    /// activates the object before it touches positions.
    /// </summary>
    void Awake()
    {
        TitlePos = Txt_Title.transform.localPosition;
        BtnAPos = Btn_A.transform.localPosition;
        BtnASize = Btn_A.GetComponent<RectTransform>().sizeDelta;
    }

    void Start()
    {
        EventTriggerListener.Get(Btn_A.gameObject).onClick = Type_A_BtnClick;
        EventTriggerListener.Get(Btn_B.gameObject).onClick = Type_A_BtnClick;

        EventTriggerListener.Get(Btn_Close.gameObject).onClick = Type_A_BtnClick;




    }


    public void SetDialogBox(DialogBoxData dialogBoxData)
    {
        gameObject.SetActive(true);

        _dialogBoxData = dialogBoxData;

        Txt_Title.text = _dialogBoxData.title_text;

        // Equals is called on the label itself, so a null label throws; only an empty string hides
        // it. With an empty A label the button stays visible without text.
        if (!_dialogBoxData.btnA_text.Equals(string.Empty))
        {
            Btn_A.transform.Find("Txt_BtnA").GetComponent<Text>().text = _dialogBoxData.btnA_text;
            Btn_A.transform.Find("Txt_BtnA").GetComponent<Text>().gameObject.SetActive(true);
        }
        else
        {
            Btn_A.transform.Find("Txt_BtnA").GetComponent<Text>().gameObject.SetActive(false);
        }

        if (!_dialogBoxData.btnB_text.Equals(string.Empty))
        {
            Btn_B.transform.Find("Txt_BtnB").GetComponent<Text>().text = _dialogBoxData.btnB_text;
            Btn_B.transform.Find("Txt_BtnB").GetComponent<Text>().gameObject.SetActive(true);
            // Undoes a one-button layout left by an earlier call.
            Btn_B.gameObject.SetActive(true);
            Txt_Title.transform.localPosition = TitlePos;
            Btn_A.transform.localPosition = BtnAPos;
            Btn_A.GetComponent<RectTransform>().sizeDelta = BtnASize;
        }
        else
        {
            Btn_B.transform.Find("Txt_BtnB").GetComponent<Text>().gameObject.SetActive(false);
            Btn_B.gameObject.SetActive(false);
            // These fixed one-button values are overwritten by the saved ones the next time B has
            // text.
            Txt_Title.transform.localPosition = new Vector3(0, 20, 0);
            Btn_A.transform.localPosition = new Vector3(0, -125, 0);
            Btn_A.GetComponent<RectTransform>().sizeDelta = new Vector2(120, 80);
        }

        ImgDialogBoxBG.transform.localScale = new Vector3(1, 1, 1);
    }



    void Type_A_BtnClick(GameObject ga)
    {
        // Stays 0 only if the clicked object is none of the three buttons.
        int btnIndex = 0;

        if (ga == Btn_A.gameObject)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效1, false);
            btnIndex = 1;
        }
        else if (ga == Btn_B.gameObject)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效1, false);
            btnIndex = 2;
        }
        else if (ga == Btn_Close.gameObject)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效1, false);
            // Closing reports the same answer as button B.
            btnIndex = 2;
        }


        // The dialog is hidden before the callback runs, so a callback may reopen it with
        // SetDialogBox. The callback must be set.
        gameObject.SetActive(false);


        _dialogBoxData._DiologBoxChoose(btnIndex);
    }


    // Update is called once per frame
    void Update()
    {

    }
}
