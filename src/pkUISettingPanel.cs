/*
 * Lets the player toggle music and sound and close the panel. Labels are localized in Awake,
 * buttons are wired in Start, and Refresh shows each setting's open indicator from SaveManager.
 * Every click plays a button sound and then runs Refresh, so the indicators follow the saved
 * values.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class pkUISettingPanel : MonoBehaviour {

    public GameObject SettingPanel;

    public GameObject BtnMusic;
    public GameObject BtnMusicOpen;
    public GameObject BtnSound;
    public GameObject BtnSoundOpen;

    public GameObject BtnSettingClose;

    public Text mSetting;
    public Text mMusic;
    public Text mSound;

    void Awake()
    {
        mSetting.text = StrUtil.GetText("SETTING");
        mMusic.text = StrUtil.GetText("MUSIC");
        mSound.text = StrUtil.GetText("SOUND");
    }

    // Use this for initialization
    void Start () {
        // Zero offsets stretch the panel to fill its parent's rect.
        GetComponent<RectTransform>().offsetMax = Vector2.zero;
        GetComponent<RectTransform>().offsetMin = Vector2.zero;

        EventTriggerListener.Get(BtnMusic.gameObject).onClick = BtnClick_Setting;
        EventTriggerListener.Get(BtnSound.gameObject).onClick = BtnClick_Setting;
        EventTriggerListener.Get(BtnSettingClose.gameObject).onClick = BtnClick_Setting;

        Refresh();
    }

    private void BtnClick_Setting(GameObject ga)
    {
        if (ga == BtnMusic.gameObject)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效2, false);
            // Toggles by writing the negation of the current saved value through the SaveManager
            // setter.
            SaveManager._inst.SetSetting_Music(!SaveManager._inst.Setting_Music);
        }
        else if (ga==BtnSound.gameObject)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效2, false);
            SaveManager._inst.SetSetting_Sound(!SaveManager._inst.Setting_Sound);
        }
        else if (ga==BtnSettingClose.gameObject)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效3, false);
            PoolManager.Instance.RetrunPrefab(this.gameObject);
        }
        // Runs for the close branch too, after the panel has gone back to the pool.
        Refresh();
    }

    private void Refresh()
    {
        // Each indicator is visible only while its setting is on.
        BtnMusicOpen.gameObject.SetActive(SaveManager._inst.Setting_Music);
        BtnSoundOpen.gameObject.SetActive(SaveManager._inst.Setting_Sound);
    }

    // Update is called once per frame
    void Update () {
		
	}
}
