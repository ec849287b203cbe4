/*
 * Debug panel that flips gameplay flags held on UIManager, edits saved money, diamonds, HP and
 * stage progress, or wipes stored preferences. Start routes every button to GM_BtnClick, which
 * picks its branch by comparing the clicked object with each button field. OnEnable copies the
 * four flags into their check marks each time the panel is shown, and each toggle branch updates
 * its mark right after flipping the flag. After any click the main menu, when present, redraws its
 * player data.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class pkUIGMPanel : MonoBehaviour {

    public GameObject GMPanel;

    public GameObject BtnInfinite;//无限续命
    public GameObject ChooseInfinite;
    public GameObject BtnDoubleScore;//双倍分数
    public GameObject ChooseDoubleScore;
    public GameObject BtnNoWind;//无风
    public GameObject ChooseNoWind;
    public GameObject BtnNoBowInertia;//弓箭无回弹
    public GameObject ChooseNoBowInertia;
    public GameObject BtnUnlockAllStage;//解锁全部关卡
    public GameObject BtnDoubleCoin;//金币翻倍
    public GameObject BtnDoubleDiamond;//钻石翻倍
    public GameObject BtnDoubleLive;//生命翻倍

    public GameObject BtnGMClose;

    public Text Txt_UnlockStage;
    public GameObject BtnUnlockStage;

    public GameObject BtnRestart;

    // Use this for initialization
    void Start () {
        // Zero offsets stretch the panel to fill its parent's rect.
        GetComponent<RectTransform>().offsetMax = Vector2.zero;
        GetComponent<RectTransform>().offsetMin = Vector2.zero;
        EventTriggerListener.Get(BtnInfinite.gameObject).onClick = GM_BtnClick;
        EventTriggerListener.Get(BtnDoubleScore.gameObject).onClick = GM_BtnClick;
        EventTriggerListener.Get(BtnNoWind.gameObject).onClick = GM_BtnClick;
        EventTriggerListener.Get(BtnNoBowInertia.gameObject).onClick = GM_BtnClick;
        EventTriggerListener.Get(BtnUnlockAllStage.gameObject).onClick = GM_BtnClick;
        EventTriggerListener.Get(BtnDoubleCoin.gameObject).onClick = GM_BtnClick;
        EventTriggerListener.Get(BtnDoubleDiamond.gameObject).onClick = GM_BtnClick;
        EventTriggerListener.Get(BtnDoubleLive.gameObject).onClick = GM_BtnClick;

        EventTriggerListener.Get(BtnGMClose.gameObject).onClick = GM_BtnClick;
        EventTriggerListener.Get(BtnUnlockStage.gameObject).onClick = GM_BtnClick;
        EventTriggerListener.Get(BtnRestart.gameObject).onClick = GM_BtnClick;
    }

    /// <summary>
    /// Runs on every activation, so a panel reused from the pool shows the current flag values
    /// rather than those from its last use.
    /// </summary>
    void OnEnable()
    {
        ChooseInfinite.gameObject.SetActive(UIManager._inst.GM_Infinite);
        ChooseDoubleScore.gameObject.SetActive(UIManager._inst.GM_DoubleScore);
        ChooseNoWind.gameObject.SetActive(UIManager._inst.GM_NoWind);
        ChooseNoBowInertia.gameObject.SetActive(UIManager._inst.GM_NoBowInertia);
    }

    private void GM_BtnClick(GameObject ga)
    {
        if (ga==BtnGMClose.gameObject)
        {
            // Closing still falls through to the main menu refresh at the end of this method.
            PoolManager.Instance.RetrunPrefab(this.gameObject);
        }
        else if (ga == BtnInfinite.gameObject)
        {
            UIManager._inst.GM_Infinite = !UIManager._inst.GM_Infinite;
            ChooseInfinite.gameObject.SetActive(UIManager._inst.GM_Infinite);
        }
        else if (ga == BtnDoubleScore.gameObject)
        {
            UIManager._inst.GM_DoubleScore = !UIManager._inst.GM_DoubleScore;
            ChooseDoubleScore.gameObject.SetActive(UIManager._inst.GM_DoubleScore);
        }
        else if (ga == BtnNoWind.gameObject)
        {
            UIManager._inst.GM_NoWind = !UIManager._inst.GM_NoWind;
            ChooseNoWind.gameObject.SetActive(UIManager._inst.GM_NoWind);
        }
        else if (ga==BtnNoBowInertia.gameObject)
        {
            UIManager._inst.GM_NoBowInertia = !UIManager._inst.GM_NoBowInertia;
            ChooseNoBowInertia.gameObject.SetActive(UIManager._inst.GM_NoBowInertia);
        }
        else if (ga == BtnUnlockAllStage.gameObject)
        {
            _GameManager._inst.UnlockAllStages();
            
        }
        else if (ga == BtnDoubleCoin.gameObject)
        {
            // Doubling with a floor of 1 turns a balance of 0 into 1, while 5 becomes 10.
            SaveManager._inst.SetPlayerMoney(Mathf.Max(1,SaveManager._inst.playerData.PlayerMoney * 2));
            
        }
        else if (ga == BtnDoubleDiamond.gameObject)
        {
            // Same floor as the money branch: 0 diamonds become 1, 7 become 14.
            SaveManager._inst.SetPlayerDiamond(Mathf.Max(1,SaveManager._inst.playerData.PlayerDiamond * 2));
            
        }
        else if (ga == BtnDoubleLive.gameObject)
        {
            // The value assigned is the increase: nowHP 5 gives max(1, 10) - 5 = 5, and nowHP 0
            // gives 1.
            SaveManager._inst.playerData.NowHP = Mathf.Max(1,SaveManager._inst.playerData.nowHP * 2) - SaveManager._inst.playerData.nowHP; // the setter adds
            
        }
        else if (ga == BtnUnlockStage.gameObject)
        {
            // The text must parse as an integer; otherwise int.Parse throws before the progress is
            // cleared.
            int index = int.Parse(Txt_UnlockStage.text);
            // Progress is replaced with an empty dictionary first, so stages at or above the
            // entered number lose their saved values.
            SaveManager._inst.playerData.ChallengeMissionData = new Dictionary<int, int>();
            // Stages 1 to index-1 are set to 3, e.g. text "4" fills stages 1, 2 and 3; index 1 or
            // lower leaves the progress empty.
            for (int i = 1; i < index; i++)
            {
                SaveManager._inst.ChallengeMissionDataChange(i,3);
            }
            
        }
        else if (ga == BtnRestart.gameObject)
        {
            // Removes all keys this application has stored in PlayerPrefs.
            PlayerPrefs.DeleteAll();
        }

        // Skipped when there is no main menu instance to refresh.
        if (UIMainMenuPanel._inst)
        {
            UIMainMenuPanel._inst.RefreshShowPlayerData();
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
