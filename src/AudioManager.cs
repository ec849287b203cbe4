/*
 * Plays sound effects and background music through pooled prefabs. CreateAudio and PlayBGAudio map
 * an AudioEnum value to a clip name and ask PoolManager for the prefab named "pkAudio_" plus that
 * name. A callback then finishes setup, reading back the extra arguments given to GetPrefab. Awake
 * sets the singleton used to reach these methods. Only the looping AudioEnum.LG3 effect and the
 * current music object are kept, so they are the only sounds StopAudio, PlayBGAudio and SetAudioBG
 * can reach later.
 */
using DG.Tweening;
using BRALERELClient;
using UnityEngine;

/// <summary>
/// Members from 背景音乐 to 下雨场景音乐 are mapped by PlayBGAudio, and the rest by CreateAudio. Values
/// travel through the pool callback as int and are compared with (int)AudioEnum.LG3 in ClipCall.
/// </summary>
public enum AudioEnum {
    背景音乐,
    场景音乐1,
    场景音乐2,
    场景音乐3,
    场景音乐4,
    场景音乐5,
    下雨场景音乐,
    /// <summary>
    /// 音效
    /// </summary>
    小风,
    大风,
    按钮音效1,
    按钮音效2,
    按钮音效3,
    按钮音效4,
    按钮音效5,
    按钮音效6,
    购买音效,
    匹配过程音效,
    匹配成功音效,
    进入游戏音效,
    金币入池音效,
    获得金币音效,
    拉弓音效1,
    拉弓音效2,
    LG3,
    射箭音效1,
    射箭音效2,
    射箭音效3,
    中靶音效1,
    中靶音效2,
    中靶音效3,
    中靶音效4,
    中靶音效5,
    中靶音效6,
    中靶音效7,
    中靶音效8,
    中靶音效9,
    中靶音效10,
    射中盘子的音效,
    射中水果的音效,
    射中木板的音效,
    射中酒瓶的音效,
    射中兔子音效,
    射中鹿音效,
    射中狮子音效,
    射中老鹰音效,
    射中熊音效,
    射中犀牛音效,

    /// <summary>
    /// 结算物品音效
    /// </summary>
    结算物品1音效,
    结算物品2音效,
    结算物品3音效,
    胜利音效,
    失败音效,
    平局音效,


    铜牌成绩,
    银牌成绩,
    金牌成绩,

    挑战模式结算达到奖牌分数,
    关卡结束音效,
    过关成功音效,
    过关失败音效,
    鼓掌音效1,
    鼓掌音效2,
    鼓掌音效3,
    鼓掌音效4,
    升级音效,
    /// <summary>
    /// 提示购买箭支音效
    /// </summary>
    提示购买箭支音效,




    人声_1分,
    人声_2分,
    人声_3分,
    人声_4分,
    人声_5分,
    人声_6分,
    人声_7分,
    人声_8分,
    人声_9分,
    人声_10分,
    人声_11分,
    人声_12分,
    人声_13分,
    人声_14分,
    人声_15分,

    人声_great,
    人声_perfect,
    人声_fantastic,
    人声_wonderful,
    人声_unbelievable,

    人声_win,
    人声_lose,
    人声_ready,
    人声_go,
    人声_finish,
    人声_draw,

    人声_set1,
    人声_set2,
    人声_set3,

    人声_timeUp,
    新关卡解锁,
}

public class AudioManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake. The last instance to wake replaces any earlier one.
    /// </summary>
    public static AudioManager _inst;
    /// <summary>
    /// Holds the pooled music object currently playing. PlayBGAudio returns it to the pool before
    /// loading the next one, and SetAudioBG changes its AudioSource volume.
    /// </summary>
    public GameObject BGM;

    //声明一个拉弓音效的索引存储器
    GameObject mLG3;

    private void Awake() {
        _inst = this;
    }

    public void CreateAudio(AudioEnum audioEnum, bool Des = false, float wait_time = 0) {

        // A non-zero wait_time builds a throwaway GameObject and tweens its x by 10 over wait_time
        // seconds, used purely as a timer. On completion it destroys the object and calls
        // CreateAudio again with the same sound and no wait. Example: wait_time 0.5 requests the
        // sound about half a second later.
        if (wait_time != 0) {
            var Ga_Wait = new GameObject("wait");
            Ga_Wait.transform.DOLocalMoveX(Ga_Wait.transform.localPosition.x + 10f, wait_time).SetEase(Ease.Linear).OnComplete(() => {
                Destroy(Ga_Wait);
                CreateAudio(audioEnum, false);
            });
            return;
        }

        var name = string.Empty;
        // Only AudioEnum.LG3 sets isLoop in this switch, so every other effect is requested as a
        // one-shot.
        var isLoop = false;
        switch (audioEnum) {
            case AudioEnum.小风:
                name = "xiaofeng";
                break;
            case AudioEnum.大风:
                name = "dafeng";
                break;
            case AudioEnum.按钮音效1:
                name = "anniu";
                break;
            case AudioEnum.按钮音效2:
                name = "anniu2";
                break;
            case AudioEnum.按钮音效3:
                name = "fanhui";
                break;
            case AudioEnum.按钮音效4:
                name = "zhuangbeigong";
                break;
            case AudioEnum.按钮音效5:
                name = "zhuangbeijian";
                break;
            case AudioEnum.按钮音效6:
                name = "keraosihaier";
                break;
            case AudioEnum.购买音效:
                name = "goumai";
                break;
            case AudioEnum.匹配过程音效:
                name = "xunzhao";
                break;
            case AudioEnum.匹配成功音效:
                name = "zhaowanle";
                break;
            case AudioEnum.进入游戏音效:
                name = "jinru";
                break;
            case AudioEnum.金币入池音效:
                name = "dedaojinbi";
                break;
            // Several members share one clip name: both coin sounds, 中靶音效1 to 中靶音效5, and 中靶音效6 to
            // 中靶音效9.
            case AudioEnum.获得金币音效:
                name = "dedaojinbi";
                break;
            case AudioEnum.拉弓音效1:
                name = "lagong";
                break;
            case AudioEnum.拉弓音效2:
                name = "lamangong";
                break;
            case AudioEnum.LG3:
                name = "chixulagong";
                isLoop = true;
                break;
            case AudioEnum.射箭音效1:
                name = "shejian";
                break;
            case AudioEnum.射箭音效2:
                name = "manshe1";
                break;
            case AudioEnum.射箭音效3:
                name = "manshe2";
                break;
            case AudioEnum.中靶音效1:
                name = "qingqingde";
                break;
            case AudioEnum.中靶音效2:
                name = "qingqingde";
                break;
            case AudioEnum.中靶音效3:
                name = "qingqingde";
                break;
            case AudioEnum.中靶音效4:
                name = "qingqingde";
                break;
            case AudioEnum.中靶音效5:
                name = "qingqingde";
                break;
            case AudioEnum.中靶音效6:
                name = "zhongzhongde";
                break;
            case AudioEnum.中靶音效7:
                name = "zhongzhongde";
                break;
            case AudioEnum.中靶音效8:
                name = "zhongzhongde";
                break;
            case AudioEnum.中靶音效9:
                name = "zhongzhongde";
                break;
            case AudioEnum.中靶音效10:
                name = "shezhongjian";
                break;
            case AudioEnum.射中盘子的音效:
                name = "shepanzi";
                break;
            case AudioEnum.射中水果的音效:
                name = "sheshuiguo";
                break;
            case AudioEnum.射中木板的音效:
                name = "shemuban";
                break;
            case AudioEnum.射中酒瓶的音效:
                name = "shejiuping";
                break;
            case AudioEnum.射中兔子音效:
                name = "tuzi";
                break;
            case AudioEnum.射中鹿音效:
                name = "lu";
                break;
            case AudioEnum.射中狮子音效:
                name = "shizi";
                break;
            case AudioEnum.射中老鹰音效:
                name = "laoying";
                break;
            case AudioEnum.射中熊音效:
                name = "shexiong";
                break;
            case AudioEnum.射中犀牛音效:
                name = "xiniu";
                break;
            case AudioEnum.结算物品1音效:
                name = "tongpai";
                break;
            case AudioEnum.结算物品2音效:
                name = "yinpai";
                break;
            case AudioEnum.结算物品3音效:
                name = "jinpai";
                break;
            case AudioEnum.胜利音效:
                name = "yingle";
                break;
            case AudioEnum.失败音效:
                name = "shule";
                break;
            case AudioEnum.平局音效:
                name = "pingju";
                break;
            case AudioEnum.铜牌成绩:
                name = "detongpai";
                break;
            case AudioEnum.银牌成绩:
                name = "deyinpai";
                break;
            case AudioEnum.金牌成绩:
                name = "dejinpai";
                break;
            case AudioEnum.挑战模式结算达到奖牌分数:
                name = "dejiangpai";
                break;
            case AudioEnum.关卡结束音效:
                name = "tiaozhanwanle";
                break;
            case AudioEnum.过关成功音效:
                name = "chenggongguoguan";
                break;
            case AudioEnum.过关失败音效:
                name = "guoguanshibai";
                break;
            case AudioEnum.鼓掌音效1:
                name = "gudazhang";
                break;
            case AudioEnum.鼓掌音效2:
                name = "guzhongzhang";
                break;
            case AudioEnum.鼓掌音效3:
                name = "guzhongdengzhang";
                break;
            case AudioEnum.鼓掌音效4:
                name = "guxiaozhang";
                break;
            case AudioEnum.升级音效:
                name = "shengji";
                break;
            case AudioEnum.提示购买箭支音效:
                name = "maijian";
                break;
            case AudioEnum.人声_1分:
                name = "1";
                break;
            case AudioEnum.人声_2分:
                name = "2";
                break;
            case AudioEnum.人声_3分:
                name = "3";
                break;
            case AudioEnum.人声_4分:
                name = "4";
                break;
            case AudioEnum.人声_5分:
                name = "5";
                break;
            case AudioEnum.人声_6分:
                name = "6";
                break;
            case AudioEnum.人声_7分:
                name = "7";
                break;
            case AudioEnum.人声_8分:
                name = "8";
                break;
            case AudioEnum.人声_9分:
                name = "9";
                break;
            case AudioEnum.人声_10分:
                name = "10";
                break;
            case AudioEnum.人声_11分:
                name = "11";
                break;
            case AudioEnum.人声_12分:
                name = "12";
                break;
            case AudioEnum.人声_13分:
                name = "13";
                break;
            case AudioEnum.人声_14分:
                name = "14";
                break;
            case AudioEnum.人声_15分:
                name = "15";
                break;
            case AudioEnum.人声_great:
                name = "hao1";
                break;
            case AudioEnum.人声_perfect:
                name = "hao2";
                break;
            case AudioEnum.人声_fantastic:
                name = "hao3";
                break;
            case AudioEnum.人声_wonderful:
                name = "hao4";
                break;
            case AudioEnum.人声_unbelievable:
                name = "hao5";
                break;
            case AudioEnum.人声_win:
                name = "niyinglea";
                break;
            case AudioEnum.人声_lose:
                name = "nishuleya";
                break;
            case AudioEnum.人声_ready:
                name = "zhunbeia";
                break;
            case AudioEnum.人声_go:
                name = "kaishi";
                break;
            case AudioEnum.人声_finish:
                name = "bisaiwan";
                break;
            case AudioEnum.人声_draw:
                name = "pingjulea";
                break;
            case AudioEnum.人声_set1:
                name = "";
                break;
            case AudioEnum.人声_set2:
                name = "";
                break;
            case AudioEnum.人声_set3:
                name = "";
                break;
            case AudioEnum.人声_timeUp:
                name = "shijiandaole";
                break;
            case AudioEnum.新关卡解锁:
                name = "jiesuoguanqia";
                break;
        }

        // ClipCall reads isLoop at index 0 and the enum value at index 1. This argument order must
        // stay in step with it.
        PoolManager.Instance.GetPrefab("pkAudio_" + name, gameObject, PrefabType.Sound, ClipCall, isLoop,(int)audioEnum);
    }

    private void ClipCall(GameObject prefab, params object[] numStack) {

        bool isLoop = System.Convert.ToBoolean(numStack[0]);

        prefab.GetComponent<LSoundClip>().Init(isLoop);

        // One-shot sounds are not remembered. Only a looping LG3 instance is stored, so StopAudio
        // can return it to the pool.
        if (isLoop == false) {
            return;
        }
        if (System.Convert.ToInt32(numStack[1]) == (int)AudioEnum.LG3) {
            mLG3 = prefab;
        }

    }

    /// <summary>
    /// 停止声音
    /// </summary>
    public void StopAudio(AudioEnum type) {
        // Only LG3 can be stopped; other values match no case and do nothing. Clearing mLG3 after
        // returning it makes a second StopAudio call a no-op.
        switch (type) {
            case AudioEnum.LG3:
                if (mLG3 != null) {
                    PoolManager.Instance.RetrunPrefab(mLG3);
                    mLG3 = null;
                }
                break;
        }
    }

    /// <summary>
    /// 创建背景音乐
    /// </summary>
    /// <param name="audioEnum"></param>
    public void PlayBGAudio(AudioEnum audioEnum) {

        var path = string.Empty;
        switch (audioEnum) {
            case AudioEnum.背景音乐:
                path = "BGM_LOBBY";
                break;
            case AudioEnum.场景音乐1:
                path = "Archery";
                break;
            case AudioEnum.场景音乐2:
                path = "xuedi";
                break;
            case AudioEnum.场景音乐3:
                path = "xiaxue";
                break;
            case AudioEnum.场景音乐4:
                path = "yewan";
                break;
            case AudioEnum.场景音乐5:
                path = "lundun";
                break;
            case AudioEnum.下雨场景音乐:
                path = "xiayu";
                break;
        }

        // remove previous bgm
        if (BGM != null) {
            // The old music object goes back to the pool before the new one is requested, so at
            // most one music prefab is tracked at a time.
            PoolManager.Instance.RetrunPrefab(BGM);
            BGM = null;
        }

        // load new BGM and set volume
        bool isLoop = true;
        // Volume is 1 or 0 from the saved music setting, so music starts muted when music is off.
        // AudioBGCall reads isLoop at index 0 and the volume at index 1.
        PoolManager.Instance.GetPrefab("pkAudio_" + path, gameObject, PrefabType.Sound, AudioBGCall, isLoop, SaveManager._inst.Setting_Music ? 1 : 0);
    }
    /// <summary>
    /// BGM is assigned only when the prefab reaches this callback. If it arrives after PlayBGAudio
    /// returns, a SetAudioBG call in between finds BGM null and does nothing.
    /// </summary>
    private void AudioBGCall(GameObject prefab, params object[] numStack) {

        bool isLoop = System.Convert.ToBoolean(numStack[0]);
        int v = System.Convert.ToInt32(numStack[1]);

        // Init receives the 1 or 0 volume chosen from the saved music setting in PlayBGAudio.
        prefab.GetComponent<LSoundClip>().Init(isLoop, v);
        BGM = prefab;

    }

    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Only the volume changes, so muted music keeps playing at 0. With no music playing this does
    /// nothing, and the next PlayBGAudio reads SaveManager._inst.Setting_Music instead.
    /// </summary>
    public void SetAudioBG(bool value) {
        // The implicit bool check on a Unity object is false both for null and for a destroyed
        // object.
        if (BGM) {
            if (value) {
                BGM.GetComponent<AudioSource>().volume = 1;
            }
            else {
                BGM.GetComponent<AudioSource>().volume = 0;
            }
        }
    }
}
