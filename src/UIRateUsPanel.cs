/*
 * Shows a rating prompt through ShowPanel. OK opens the store page, records per stage that the
 * prompt was answered and closes the panel, while Close only hides it.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 应用评价
/// </summary>
public class UIRateUsPanel : MonoBehaviour
{
    public static UIRateUsPanel _inst;

    public GameObject This_Ga;
    public GameObject BtnOK;
    public GameObject BtnClose;

    void Awake()
    {
        _inst = this;
    }

    public void ShowPanel()
    {
        This_Ga.gameObject.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
        // Both buttons share BtnClick, which tells them apart by the clicked object.
        EventTriggerListener.Get(BtnOK.gameObject).onClick = BtnClick;
        EventTriggerListener.Get(BtnClose.gameObject).onClick = BtnClick;
    }

    private void BtnClick(GameObject ga)
    {
        if (ga == BtnOK.gameObject)
        {
            string url = "https://play.google.com/store/apps/details?id=YOUR_APP_ID";
            Application.OpenURL(url);

            // The key includes the current stage ID, so the flag is stored once per stage.
            PlayerPrefs.SetString("RateUsShowed_" + _GameManager._inst.NowStageData.StageID, "true");
            This_Ga.gameObject.SetActive(false);
        }
        else if (ga == BtnClose.gameObject)
        {
            This_Ga.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
