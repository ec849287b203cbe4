/*
 * Keeps the player's progress, settings and stamina in PlayerPrefs and mirrors them in a
 * PlayerData object that the rest of the game reads through the static _inst. Awake loads every
 * saved key into memory. After that, each setter writes the new value both to the PlayerData field
 * and to its PlayerPrefs key, so the two stay in step. Update runs a once-per-second stamina
 * countdown through GetMinDValue, which adds stamina as recovery periods pass and formats the
 * remaining time as mm:ss. Mission starts and ends are reported to AppsFlyer, and PlayerData
 * setters redraw the main menu panel when it exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SaveManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can use it only after this component has woken; if several
    /// instances wake, the last one wins.
    /// </summary>
    public static SaveManager _inst;

    /// <summary>
    /// Rebuilt from PlayerPrefs in LoadData; this is the in-memory copy the UI reads.
    /// </summary>
    public PlayerData playerData;   //玩家数据


    #region 基本数据

    /// <summary>
    /// Stored as the string "true" or "false" under IsPassTutorial and set to true by PassTutorial.
    /// </summary>
    public bool IsPassTutorial;     //是否通关教学关

    private bool setting_Music = true;

    /// <summary>
    /// Every assignment, including the one in LoadData, applies the value to the background audio
    /// when an AudioManager exists; only SetSetting_Music writes the key.
    /// </summary>
    public bool Setting_Music       //设置数据-音乐开关
    {
        get
        {
            return setting_Music;
        }
        set
        {
            setting_Music = value;
            if (AudioManager._inst!=null)
            {
                AudioManager._inst.SetAudioBG(value);
            }          
        }
    }

    public bool Setting_Sound;      //设置数据-音效开关

    /// <summary>
    /// Stays at the default DateTime (year 1) until a gift time has been saved or loaded.
    /// </summary>
    public DateTime DateTime_NewDayGift;    //上一次领取每日免费礼包时间

    /// <summary>
    /// Set to 1 in Awake before LoadData, which writes it to the SaveID key when the stored value
    /// differs.
    /// </summary>
    public int NowSaveID;   //现存档ID记下来

    #endregion

    #region 体力数据

    /// <summary>
    /// Copied from playerData every frame in Update; nothing in this class reads them back.
    /// </summary>
    public int Show_NowHP;
    public string Show_HPTime;

    /// <summary>
    /// Remaining recovery time as "mm:ss", or empty when no recovery is running; filled by
    /// GetMinDValue and returned by GetStrTimeDValue.
    /// </summary>
    private string StrTimeDValue;   //体力恢复距离

    /// <summary>
    /// Seconds gathered since the last countdown refresh; Update resets it at 1, so the countdown
    /// is recomputed about once per second.
    /// </summary>
    private float checkTime = 0;

    #endregion


    #region 广告数据

    public string uid = string.Empty;

    public string sync = string.Empty;

    public string debugProxyAddress = string.Empty;

    #endregion

    /// <summary>
    /// NowSaveID must be set before LoadData compares it with the stored SaveID. _inst must be set
    /// before loading because the ChallengeMissionData getter, reached during LoadData, goes
    /// through SaveManager._inst when the main menu panel exists.
    /// </summary>
    private void Awake()
    {
        NowSaveID = 1;
        _inst = this;
        LoadData();
    }

    #region 广告数据

    /// <summary>
    /// Updates the field and the uid key together so the value survives a restart; LoadData reads
    /// it back with an empty default.
    /// </summary>
    public void SaveUid(string _uid)
    {
        uid = _uid;

        PlayerPrefs.SetString("uid", _uid);
    }

    /// <summary>
    /// Same pattern as SaveUid, for the sync key.
    /// </summary>
    public void SaveSync(string _sync)
    {
        sync = _sync;

        PlayerPrefs.SetString("sync", _sync);
    }

    #endregion

    /// <summary>
    /// 存储领取每日礼包时间
    /// </summary>
    public void SaveDateTime_NewDayGift()
    {
        DateTime_NewDayGift = DateTime.Now;

        // ToString uses the current culture's date format, and LoadData reads the value back with
        // DateTime.Parse, which also uses the current culture.
        PlayerPrefs.SetString("DateTime_NewDayGift", DateTime_NewDayGift.ToString());
    }

    /// <summary>
    /// Reads every saved key and falls back to defaults on a fresh install: 3 stamina, 2000 money,
    /// 0 diamonds, bow 1, arrow 1001 and aim 2001. All three equipment defaults are in the default
    /// unlock list. Must run before any setter, because the setters assume playerData exists.
    /// </summary>
    private void LoadData()
    {
        #region 广告数据

        uid = PlayerPrefs.GetString("uid", string.Empty);

        sync = PlayerPrefs.GetString("sync", string.Empty);

        #endregion

        DateTime time = DateTime.Now;
        Debug.Log("time:" + time.ToString());

        playerData = new PlayerData();
        // Writes the field directly rather than through NowHP, whose setter adds to the current
        // value and saves it.
        playerData.nowHP = PlayerPrefs.GetInt("NowHP", 3);
        playerData.StrHPRecoveTime = PlayerPrefs.GetString("HPRecoveTime", string.Empty);
        // With 3 or more stamina any stored recovery time is dropped, so no countdown starts.
        if (playerData.NowHP >= 3)
        {
            playerData.StrHPRecoveTime = string.Empty;
        }
        // With no stored time, DateTimeHPRecoveTime keeps its year-1 default, which GetMinDValue
        // treats as no recovery running.
        if (!string.IsNullOrEmpty(playerData.StrHPRecoveTime))
        {
            playerData.DateTimeHPRecoveTime = DateTime.Parse(playerData.StrHPRecoveTime);
        }
        playerData.Face = PlayerPrefs.GetInt("Face", 1);

        // Catches stamina up with the time that passed while the game was closed and sets the
        // countdown text.
        GetMinDValue(playerData.DateTimeHPRecoveTime, DateTime.Now);

        string time_str1 = PlayerPrefs.GetString("DateTime_NewDayGift", string.Empty);
        if (!string.IsNullOrEmpty(time_str1))
        {
            DateTime_NewDayGift = DateTime.Parse(time_str1);
        }
        playerData.PlayerName = PlayerPrefs.GetString("PlayerName", "PlayerName");
        playerData.PlayerMoney = PlayerPrefs.GetInt("PlayerMoney", 2000);
        playerData.PlayerDiamond = PlayerPrefs.GetInt("PlayerDiamond", 0);
        playerData.NowChooseBow = PlayerPrefs.GetInt("NowChooseBow", 1);
        playerData.NowChooseArrow = PlayerPrefs.GetInt("NowChooseArrow", 1001);
        playerData.NowChooseAim = PlayerPrefs.GetInt("NowChooseAim", 2001);

        playerData.UnlockEquipmentList = new List<int>();
        // Ids separated by underscores. The default "1_1001_2001" matches the default bow, arrow
        // and aim choices above. Each part must be an integer, or int.Parse throws.
        string unlockBoxList = PlayerPrefs.GetString("UnlockBowList", "1_1001_2001");
        string[] unlockBoxs = unlockBoxList.Split('_');
        for (int i = 0; i < unlockBoxs.Length; i++)
        {
            playerData.UnlockEquipmentList.Add(int.Parse(unlockBoxs[i]));
        }  //获取已解锁武器列表

        string challageMissionData = PlayerPrefs.GetString("ChallengeMissionData", string.Empty);
        Debug.Log("challageMissionData:" + challageMissionData);
       
        if (!string.IsNullOrEmpty(challageMissionData))
        {
            // The position in the string is the mission id: "3_2_0" loads mission 1 with 3,
            // mission 2 with 2 and mission 3 with 0.
            string[] missionDatas = challageMissionData.Split('_');

            for (int i = 0; i < missionDatas.Length; i++)
            {
                // Add throws on a duplicate key, so this depends on the dictionary being empty, as
                // it is on a new PlayerData.
                playerData.ChallengeMissionData.Add(i + 1, int.Parse(missionDatas[i]));
            }
        }//获取教学关和挑战关数据

        // Any stored text other than exactly "true" loads as false.
        IsPassTutorial = PlayerPrefs.GetString("IsPassTutorial", "false").Equals("true") ? true : false;

        Setting_Music = PlayerPrefs.GetString("Setting_Music", "true").Equals("true") ? true : false;

        Setting_Sound = PlayerPrefs.GetString("Setting_Sound", "true").Equals("true") ? true : false;


        if (!string.IsNullOrEmpty(uid))
        {
            Debug.LogError("（旧）请求广告：uid" + uid);
        }

        Debug.Log("原始unlockBoxList:" + unlockBoxList);

        // The default of 0 differs from NowSaveID 1, so the first launch writes SaveID.
        int tempSaveID = PlayerPrefs.GetInt("SaveID", 0);
        if (tempSaveID != NowSaveID)
        {
            PlayerPrefs.SetInt("SaveID", NowSaveID);
        }

    }

    #region 基础数据保存

    /// <summary>
    /// Saves at once and redraws the main menu if it is open.
    /// </summary>
    public void SetPlayerFace(int face)
    {
        playerData.Face = face;
        PlayerPrefs.SetInt("Face", face);
        if (UIMainMenuPanel._inst)
        {
            UIMainMenuPanel._inst.RefreshShowPlayerData();
        }
    }

    /// <summary>
    /// Assigning through the Setting_Music property also switches the background audio.
    /// </summary>
    public void SetSetting_Music(bool on_off)
    {
        Setting_Music = on_off;
        PlayerPrefs.SetString("Setting_Music", on_off == true ? "true" : "false");
    }

    public void SetSetting_Sound(bool on_off)
    {
        Setting_Sound = on_off;
        PlayerPrefs.SetString("Setting_Sound", on_off == true ? "true" : "false");
    }

    public void SetPlayerName(string _name)
    {
        PlayerPrefs.SetString("PlayerName", _name);
        playerData.PlayerName = _name;
    }

    public void SetPlayerMoney(int _money)
    {
        PlayerPrefs.SetInt("PlayerMoney", _money);
        playerData.PlayerMoney = _money;
    }

    public void SetPlayerDiamond(int _diamond)
    {
        PlayerPrefs.SetInt("PlayerDiamond", _diamond);
        playerData.PlayerDiamond = _diamond;
    }

    /// <summary>
    /// Reading the key back with the argument as the default leaves NowChooseBow equal to the
    /// argument; the arrow and aim setters below work the same way.
    /// </summary>
    public void SetPlayerNowChooseBow(int nowChooseBox)
    {
        PlayerPrefs.SetInt("NowChooseBow", nowChooseBox);
        playerData.NowChooseBow = PlayerPrefs.GetInt("NowChooseBow", nowChooseBox);
    }

    public void SetPlayerNowChooseArrow(int nowChooseBox)
    {
        PlayerPrefs.SetInt("NowChooseArrow", nowChooseBox);
        playerData.NowChooseArrow = PlayerPrefs.GetInt("NowChooseArrow", nowChooseBox);
    }


    public void SetPlayerNowChooseAim(int nowChooseBox)
    {
        PlayerPrefs.SetInt("NowChooseAim", nowChooseBox);
        playerData.NowChooseAim = PlayerPrefs.GetInt("NowChooseAim", nowChooseBox);
    }

    /// <summary>
    /// 解锁武器
    /// </summary>
    /// <param name="newBoxNumber"></param>
    public void UnlockEquipment(int newBoxNumber)
    {
        // Unlocking an id already in the list does nothing and writes nothing.
        bool canUnlock = true;
        for (int i = 0; i < playerData.UnlockEquipmentList.Count; i++)
        {
            if (playerData.UnlockEquipmentList[i] == newBoxNumber)
            {
                canUnlock = false;
                break;
            }
        }

        if (canUnlock)
        {
            playerData.UnlockEquipmentList.Add(newBoxNumber);

            // Rebuilds the whole list in the format LoadData reads; for example [1, 1001, 2001]
            // plus 5 gives "1_1001_2001_5".
            string unlockBowList = string.Empty;
            for (int i = 0; i < playerData.UnlockEquipmentList.Count; i++)
            {
                if (i == 0)
                {
                    unlockBowList += playerData.UnlockEquipmentList[i];
                }
                else
                {
                    unlockBowList += "_" + playerData.UnlockEquipmentList[i];
                }
            }
            PlayerPrefs.SetString("UnlockBowList", unlockBowList);
        }
    }

    /// <summary>
    /// Adds the coin reward, marks the tutorial passed and records mission 1 with 3 stars; each
    /// step is saved at once.
    /// </summary>
    public void PassTutorial()
    {
        SetPlayerMoney(playerData.PlayerMoney + CoinC.mCoins[1].gold);

        IsPassTutorial = true;
        PlayerPrefs.SetString("IsPassTutorial", "true");
        ChallengeMissionDataChange(1, 3);
    }

    /// <summary>
    /// Keeps the best star count for each mission. A lower value for a known mission leaves the
    /// entry unchanged, but the whole dictionary is still written out.
    /// </summary>
    public void ChallengeMissionDataChange(int mission_id, int star)
    {
        Debug.Log("新存档写入：mission_id:" + mission_id + "star:" + star);

        // Each access through ChallengeMissionData also rewrites the menu's gold text when the
        // panel exists.
        if (playerData.ChallengeMissionData.ContainsKey(mission_id))
        {
            if (playerData.ChallengeMissionData[mission_id] < star)
            {
                playerData.ChallengeMissionData[mission_id] = star;
            }
        }
        else
        {
            playerData.ChallengeMissionData.Add(mission_id, star);
        }
        string _data = string.Empty;
        // Walks ids 1 to Count in order and writes each value at its position; for example {1:3,
        // 2:1} gives "3_1". An id missing from that range is logged and left out.
        for (int i = 0; i < playerData.ChallengeMissionData.Count; i++)
        {
            if (playerData.ChallengeMissionData.ContainsKey(i + 1))
            {
                if (i == 0)
                {
                    _data += playerData.ChallengeMissionData[i + 1];
                }
                else
                {
                    _data = _data + "_" + playerData.ChallengeMissionData[i + 1];
                }
            }
            else
            {
                Debug.Log("无数据：" + (i + 1));
            }
        }

        Debug.Log("新存档数据：" + _data);
        PlayerPrefs.SetString("ChallengeMissionData", _data);
    }

    #endregion

    // Use this for initialization
    void Start()
    {
    }

    public string GetStrTimeDValue()
    {
        return StrTimeDValue;
    }

    // Update is called once per frame
    void Update()
    {
        // F8 deletes every PlayerPrefs key. The in-memory values stay until the next load, and
        // later setters write their own keys again.
        if (Input.GetKeyDown(KeyCode.F8))
        {
            PlayerPrefs.DeleteAll();
        }

        #region 体力显示数据
        Show_NowHP = playerData.NowHP;
        Show_HPTime = playerData.StrHPRecoveTime;

        // An empty recovery time means stamina is full, so no countdown is shown.
        if (string.IsNullOrEmpty(playerData.StrHPRecoveTime))
        {
            StrTimeDValue = string.Empty;
        }
        else
        {
            // Once a full second has gathered, the countdown text is recomputed and the menu
            // redrawn.
            checkTime += Time.deltaTime;
            if (checkTime >= 1)
            {
                checkTime = 0;
                GetMinDValue(playerData.DateTimeHPRecoveTime, DateTime.Now);

                if (UIMainMenuPanel._inst)
                {
                    UIMainMenuPanel._inst.RefreshShowPlayerData();
                }
            }
        }
        #endregion

    }



    /// <summary>
    /// Compares the recovery start with now, adds stamina for each elapsed period and writes the
    /// remaining time to StrTimeDValue. Called once from LoadData and about once a second from
    /// Update.
    /// </summary>
    public void GetMinDValue(DateTime oldTime, DateTime newTime)
    {
        // Year 1 is the default DateTime, which means no recovery start is set.
        if (oldTime.Year == 1)
        { return; }

        int DValue = 0;
        TimeSpan ts11 = new TimeSpan(oldTime.Ticks);
        TimeSpan ts22 = new TimeSpan(newTime.Ticks);
        // Duration makes the difference positive, so a start time in the future counts the same as
        // one in the past.
        TimeSpan ts21 = ts11.Subtract(ts22).Duration();
        DValue = (int)ts21.TotalSeconds;
        if (DValue <= 0)
        {
            StrTimeDValue = string.Empty;
        }
        else
        {
            // A full period has passed. HP_Recover_Time is in minutes; for example 5 gives 300
            // seconds.
            if (DValue >= 60 * ConfigureManager._inst.HP_Recover_Time)
            {
                Debug.Log("差值满足回复一点体力");
                // The NowHP setter adds the assigned value, so this raises stamina by one. When
                // stamina reaches the configured maximum, the setter also clears the recovery
                // time.
                playerData.NowHP = 1;
                if (playerData.NowHP >= ConfigureManager._inst.Basic_HP)
                {
                    StrTimeDValue = string.Empty;
                }
                else
                {
                    // Moves the start forward one period and recurses, so each further full period
                    // adds another point. For example, 650 seconds with a 300-second period adds
                    // two points and leaves 50 seconds, shown as "04:10".
                    playerData.DateTimeHPRecoveTime = playerData.DateTimeHPRecoveTime.AddSeconds(60 * ConfigureManager._inst.HP_Recover_Time);
                    playerData.StrHPRecoveTime = playerData.DateTimeHPRecoveTime.ToString();
                    PlayerPrefs.SetString("HPRecoveTime", playerData.StrHPRecoveTime);
                    GetMinDValue(playerData.DateTimeHPRecoveTime, DateTime.Now);
                }

                return;
            }

            // Turns elapsed seconds into remaining seconds: 125 seconds elapsed of 300 leaves 175,
            // shown as "02:55".
            DValue = 60 * ConfigureManager._inst.HP_Recover_Time - DValue;

            int mim = DValue / 60;
            // Pads to two digits; 100 minutes or more shows three.
            string minStr = mim >= 10 ? mim.ToString() : mim == 0 ? "00" : "0" + mim.ToString();
            int mis = DValue % 60;
            string misStr = mis >= 10 ? mis.ToString() : mis == 0 ? "00" : "0" + mis.ToString();
            StrTimeDValue = string.Format("{0}:{1}", minStr, misStr);
        }
    }

    /// <summary>
    /// Sends one AppsFlyer event per state: GameStart when a mission starts, and GameFinish with
    /// Result Success or Fail when it ends. Any other state sends nothing.
    /// </summary>
    public void SetMissionState(int mission_id,Mission_State mission_State)
    {
        switch (mission_State)
        {
            case Mission_State.开始:
                {
                    string eventName = "GameStart";
                    var eventValues = new Dictionary<string, string>();
                    eventValues.Add("MissionID", mission_id.ToString());
                    AppsFlyer.trackRichEvent(eventName, eventValues);
                }
                break;
            case Mission_State.胜利:
                {
                    string eventName = "GameFinish";
                    var eventValues = new Dictionary<string, string>();
                    eventValues.Add("MissionID", mission_id.ToString());
                    eventValues.Add("Result", "Success");
                    AppsFlyer.trackRichEvent(eventName, eventValues);
                }
                break;
            case Mission_State.失败:
                {
                    string eventName = "GameFinish";
                    var eventValues = new Dictionary<string, string>();
                    eventValues.Add("MissionID", mission_id.ToString());
                    eventValues.Add("Result", "Fail");
                    AppsFlyer.trackRichEvent(eventName, eventValues);
                }
                break;
        }
    }



    #region 奖励关卡每日解锁

    /// <summary>
    /// The key holds "0_0" when locked, "0_1" when unlocked but not played, or "month_day" of the
    /// last play. The method returns 0, 1 or 2 to match. Months run 1 to 12, so a "0_" prefix is
    /// never a play date.
    /// </summary>
    public int GetRewardStageState(int mission_id)
    {
        string keystr = "RewardStage_" + mission_id.ToString();
        string result_str = PlayerPrefs.GetString(keystr, "0_0");  //0锁定，1解锁还未玩，2已玩
        if (result_str.Equals("0_0"))
        {
            return 0;
        }
        else if (result_str.Equals("0_1"))
        {
            return 1;
        }
        else
        {
            string[] result_strs = result_str.Split('_');
            int resultDate_Month = int.Parse(result_strs[0]);
            int resultDate_Day = int.Parse(result_strs[1]);
            // A play recorded on another day is reset to "0_1", which makes the stage playable
            // again each day; for example "3_14" read on 15 March returns 1.
            if (resultDate_Month == DateTime.Now.Month && resultDate_Day == DateTime.Now.Day)
            {
                return 2;
            }
            else
            {
                PlayerPrefs.SetString(keystr, "0_1");
                return 1;
            }
        }
    }

    /// <summary>
    /// 解锁当日奖励关
    /// </summary>
    public void UnlockRewardStage(int mission_id)
    {
        string keystr = "RewardStage_" + mission_id.ToString();
        // Marks the stage unlocked but not yet played.
        PlayerPrefs.SetString(keystr, "0_1");
    }

    /// <summary>
    /// 游玩当日奖励关
    /// </summary>
    public void PlayRewardStage(int mission_id)
    {
        string keystr = "RewardStage_" + mission_id.ToString();
        // Records today's month and day; GetRewardStageState returns 2 for the rest of that day.
        PlayerPrefs.SetString(keystr, DateTime.Now.Month + "_" + DateTime.Now.Day);
    }

    #endregion
}

#region 玩家数据类

/// <summary>
/// Holds the loaded save values in memory. The money, diamond and stamina setters redraw the main
/// menu panel, ChallengeMissionData updates its gold text, and NowHP also writes to PlayerPrefs
/// itself.
/// </summary>
public class PlayerData
{
    public string PlayerName;
    private int playerMoney;
    /// <summary>
    /// Setting it redraws the main menu if one exists; SaveManager.SetPlayerMoney does the saving.
    /// </summary>
    public int PlayerMoney
    {
        get
        {
            return playerMoney;
        }
        set
        {
            playerMoney = value;
            if (UIMainMenuPanel._inst)
            {
                UIMainMenuPanel._inst.RefreshShowPlayerData();
            }
        }
    }

    private int playerDiamond;
    public int PlayerDiamond
    {
        get
        {
            return playerDiamond;
        }
        set
        {
            playerDiamond = value;
            if (UIMainMenuPanel._inst)
            {
                UIMainMenuPanel._inst.RefreshShowPlayerData();
            }
        }
    }

    public int Face;

    public int NowChooseBow;
    public int NowChooseArrow;
    public int NowChooseAim;

    public List<int> UnlockEquipmentList = new List<int>();


    private Dictionary<int, int> challengeMissionData = new Dictionary<int, int>();
    /// <summary>
    /// Both get and set rewrite the menu's gold text with the count of 3-star missions, so even
    /// reading the dictionary changes the UI.
    /// </summary>
    public Dictionary<int, int> ChallengeMissionData
    {
        get
        {
            if (UIMainMenuPanel._inst)
            {
                UIMainMenuPanel._inst.Txt_GoldNumber.text = SaveManager._inst.playerData.GetStageGoldNumber().ToString();
            }           
            return challengeMissionData;
        }
        set
        {
            challengeMissionData = value;
            if (UIMainMenuPanel._inst)
            {
                UIMainMenuPanel._inst.Txt_GoldNumber.text = SaveManager._inst.playerData.GetStageGoldNumber().ToString();
            }
        }
    }

    /// <summary>
    /// Counts missions stored with exactly 3 stars. It reads the backing field, so it does not
    /// trigger the getter's refresh.
    /// </summary>
    public int GetStageGoldNumber()
    {
        int goldnumber = 0;
        foreach (KeyValuePair<int,int> _data in challengeMissionData)
        {
            if (_data.Value == 3)
            {
                goldnumber++;
            }
        }
        return goldnumber;
    }

    /// <summary>
    /// 当前体力
    /// </summary>
    public int nowHP;
    /// <summary>
    /// The setter adds value to the current stamina rather than replacing it; for example assigning
    /// -1 spends one point. The result is saved at once.
    /// </summary>
    public int NowHP
    {
        get
        {
            return nowHP;
        }
        set
        {
            nowHP = nowHP + value;
            PlayerPrefs.SetInt("NowHP", nowHP);

            // Below the configured maximum, a recovery start is set only when none is running, so
            // spending more stamina does not restart the countdown; at or above the maximum the
            // recovery time is cleared.
            if (nowHP < ConfigureManager._inst.Basic_HP)   //判断是否需要进入恢复模式
            {
                if (string.IsNullOrEmpty(StrHPRecoveTime))
                {

                    DateTimeHPRecoveTime = DateTime.Now;
                    StrHPRecoveTime = DateTimeHPRecoveTime.ToString();
                }
            }
            else  //不用恢复
            {
                DateTimeHPRecoveTime = default(DateTime);
                StrHPRecoveTime = string.Empty;
            }

            PlayerPrefs.SetString("HPRecoveTime", StrHPRecoveTime);

            if (UIMainMenuPanel._inst)
            {
                UIMainMenuPanel._inst.RefreshShowPlayerData();
            }
        }
    }

    /// <summary>
    /// 恢复计时
    /// </summary>
    public string StrHPRecoveTime;
    /// <summary>
    /// Parsed form of StrHPRecoveTime; default(DateTime) when no recovery is running.
    /// </summary>
    public DateTime DateTimeHPRecoveTime;
}

#endregion
