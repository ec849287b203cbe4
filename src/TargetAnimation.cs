/*
 * Drives one shooting target through a scripted list of steps using DOTween, and saves or loads
 * that script as a line of space-separated "[Key:Value]" items. Each step pairs a move action from
 * AnimationList_Move with a rotate action from AnimationList_Rotate at the same index.
 * ShowAnimation starts both actions, and each one reports its end by decrementing OnceAniNumber
 * and calling CheckOnceAniFinish, which then picks the next step going forward, going backward or
 * starting again from the first. Endless spins are kept in UpdateRotateSpeed and applied by Update
 * on every frame. SaveInitialState must capture the pose before AnimationStop can restore it.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using System.Globalization;

/// <summary>
/// Expects a TargetPrefab on the same object. Most methods return early when its Shooted flag is
/// set, and the baby methods write its Score.
/// </summary>
public class TargetAnimation : MonoBehaviour
{
    /// <summary>
    /// Set by AnimalDead and cleared by AnimationPlay. While it is true, Update returns at once, so
    /// any per-frame spin stops.
    /// </summary>
    public bool TrueDead = false;//是否被爆头

    /// <summary>
    /// Step count. StrDataToTargetAnimation rebuilds both lists with exactly this many entries, and
    /// CheckOnceAniFinish treats it as the end of the sequence. ShowAnimation instead bounds the
    /// index by the move list's Count.
    /// </summary>
    public int AnimationNumber;

    /// <summary>
    /// Entry i is the move half of step i and pairs with AnimationList_Rotate[i].
    /// CheckOnceAniFinish and the swing callbacks index both lists with the same step number.
    /// </summary>
    public List<Animation_Move> AnimationList_Move = new List<Animation_Move>(10);

    public List<Animation_Rotate> AnimationList_Rotate = new List<Animation_Rotate>(10);

    /// <summary>
    /// Holds the most recent empty "wait" object that a timed step uses as a timer. AnimalDead and
    /// AnimationStop kill its tween and destroy it, which stops the pending callback from ending
    /// the step.
    /// </summary>
    public GameObject Ga_Wait;

    /// <summary>
    /// The five CommonParameter values are only written and read by the string round trip. No other
    /// code in this class uses them.
    /// </summary>
    public float CommonParameterA;
    public float CommonParameterB;
    public float CommonParameterC;
    public float CommonParameterD;
    public float CommonParameterE;

    /// <summary>
    /// When false, CheckOnceAniFinish stops after the last step, or at an empty step, instead of
    /// starting another step.
    /// </summary>
    public bool IsLoop = false;//是否循环

    /// <summary>
    /// At the forward end the index steps back one extra place, and at the backward end it restarts
    /// at 1 instead of 0. Each end step therefore plays once per turn instead of twice in a row.
    /// Example with 3 steps: forward 0,1,2, then backward 1,0, then forward 1,2.
    /// </summary>
    public bool LoopIgnore = false;//循环忽略第一个动作

    /// <summary>
    /// At the end of the list, the sequence restarts at step 0 in the forward direction instead of
    /// reversing.
    /// </summary>
    public bool LoopFromFirst = false;//从第一个开始动作

    /// <summary>
    /// SaveInitialState sets the rotation to (0,180,0) before it stores Initial_Rot, so the saved
    /// and restored pose faces the other way.
    /// </summary>
    public bool IsOverTurn = false;//是否翻转180度
    #region Physics
    /// <summary>
    /// TargetAnimationToStrData does not write IsPhysics, Mass, Physics_Rot or Physics_Sca.
    /// StrDataToTargetAnimation reads them when present, and it applies the two vector keys
    /// straight to the transform rather than to these fields.
    /// </summary>
    public bool IsPhysics = false;//是否开启物理效果
    public float Mass;//重量
    public Vector3 Physics_Rot;
    public Vector3 Physics_Sca;
    #endregion

    #region Boom
    public bool IsBoom;//碰撞后爆炸
    public float BoomPower;
    #endregion

    #region Move
    /// <summary>
    /// The horizontal and vertical move steps go MoveDistance units in MoveTime seconds, with the
    /// sign taken from the current direction. MoveSpeed is used only as the divisor for the walking
    /// step's durations.
    /// </summary>
    public float MoveDistance;
    public float MoveTime;
    public float MoveSpeed;
    #endregion

    #region Rotate
    /// <summary>
    /// Degrees per second on the z axis for the rolling step. Update applies it through
    /// UpdateRotateSpeed.
    /// </summary>
    public float RollSpeed;//滚动速度

    /// <summary>
    /// Degrees per second for the two looping spins. RotateAngle and RotateTime instead drive the
    /// single turns as one linear tween.
    /// </summary>
    public float RotateSpeed;
    public float RotateAngle;//旋转角度
    public float RotateTime;//旋转时间

    /// <summary>
    /// Duration of the 180-degree turn that CheckOnceAniFinish starts after the move half of a step
    /// reports.
    /// </summary>
    public float OverTurnTime;//移动完毕后一次旋转的时间
    #endregion

    /// <summary>
    /// Duration of the standing wait timer, used by the wait case of either channel.
    /// </summary>
    public float StandWaitTime;//站立等待时间

    #region Lie
    /// <summary>
    /// Hold time between the two half-turns of the lie-down and stand-up steps.
    /// </summary>
    public float LieWaitTime;//卧倒等待时间

    /// <summary>
    /// Duration of each half-turn of those steps. Example: LieTime 0.5 and LieWaitTime 2 give a
    /// 3-second step.
    /// </summary>
    public float LieTime;
    #endregion

    #region Rock
    /// <summary>
    /// Used by the rocking step (GotoRock) and by both swing steps. RockTime is the time of one
    /// quarter swing, and RockNumber is the number of rocking passes.
    /// </summary>
    public float RockAngle;
    public float RockTime;
    public int RockNumber;
    #endregion

    #region Jump
    /// <summary>
    /// Passed to DOLocalJump. The end point is JumpDistance along local x, the jumps are JumpHeight
    /// high, there are JumpNumber of them, and they take JumpTime seconds in total.
    /// </summary>
    public float JumpDistance;
    public float JumpTime;
    public float JumpHeight;
    public int JumpNumber;
    #endregion

    /// <summary>
    /// Starting scale and score of a layered target. Baby_Hit raises the score by
    /// BabyOnceLayerScore and lowers the scale by BabyOnceLayerScale on each hit it survives.
    /// </summary>
    public float BabyOutsideScale;//宝宝外部大小
    public int BabyOutsideScore;//宝宝外部分数

    /// <summary>
    /// Hits left before Baby_Hit reports the target dead.
    /// </summary>
    public int BabyLayerNumber;//宝宝子弹层数

    public int BabyOnceLayerScore;//宝宝单层分数

    /// <summary>
    /// Only written and read by the string round trip in this class.
    /// </summary>
    public float ZombieRandomX;//丧尸随机x范围

    public float BabyOnceLayerScale;


    /// <summary>
    /// 旋转量
    /// </summary>
    private Vector3 UpdateRotateSpeed = new Vector3();




    /// <summary>
    /// Pose captured by SaveInitialState and put back by AnimationStop. If both Initial_Pos and
    /// Initial_Rot are zero, AnimationStop treats the pose as never saved.
    /// </summary>
    private Vector3 Initial_Pos = new Vector3();

    private Vector3 Initial_Rot = new Vector3();

    /// <summary>
    /// Current direction. When true, CheckOnceAniFinish walks the steps backward and every move or
    /// rotate amount in ShowAnimation is negated.
    /// </summary>
    private bool NowIsNegative = false;//开始时的运动方向



    /// <summary>
    /// Set by AnimationPlay and cleared by AnimationStop. In edit mode it keeps a replay from
    /// saving a pose taken in the middle of an animation.
    /// </summary>
    private bool IsPlaying = false;//是否已经播放

    private bool IsSaveInitial = false;//是否保存过初始数据

    /// <summary>
    /// Reads a vector written in the form "(x,y,z)". Brackets are stripped and the string is split
    /// on commas, so at least three parts are needed. Because stage items are split on spaces, a
    /// vector inside stage data must hold no spaces. Example: "(0,90,0)" gives (0, 90, 0).
    /// </summary>
    public Vector3 Parse(string name)
    {
        name = name.Replace("(", string.Empty).Replace(")", string.Empty);//去掉左右括号修复bug。
        string[] temp = name.Split(',');
        return new Vector3(float.Parse(temp[0], CultureInfo.InvariantCulture), float.Parse(temp[1], CultureInfo.InvariantCulture), float.Parse(temp[2], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Writes every setting as one line of " [Key:Value]" items that StrDataToTargetAnimation can
    /// read back. Booleans come out as "True" or "False", which matches the reader's exact "True"
    /// test. Integer values are written without a culture, while float values use the invariant
    /// culture.
    /// </summary>
    public string TargetAnimationToStrData()
    {
        string t_str = string.Empty;

        t_str += string.Format("[{0}:{1}]", "AnimationNumber", AnimationNumber);

        // Each index writes a move and a rotate entry, so both lists must be at least as long as
        // AnimationList_Move. The count written first is the field AnimationNumber, not the list
        // length. Fractions are written with a "." whatever the culture, as the stage lines are.
        for (int i = 0; i < AnimationList_Move.Count; i++)
        {
            t_str += string.Format(" [{0}:{1}]", "AnimationListMove" + i, (int)AnimationList_Move[i]);
            t_str += string.Format(" [{0}:{1}]", "AnimationListRotate" + i, (int)AnimationList_Rotate[i]);
        }

        t_str += string.Format(" [{0}:{1}]", "IsLoop", IsLoop);

        t_str += string.Format(" [{0}:{1}]", "LoopIgnore", LoopIgnore);

        t_str += string.Format(" [{0}:{1}]", "LoopFromFirst", LoopFromFirst);

        t_str += string.Format(" [{0}:{1}]", "IsOverTurn", IsOverTurn);

        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "CommonParameterA", CommonParameterA);
        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "CommonParameterB", CommonParameterB);
        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "CommonParameterC", CommonParameterC);
        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "CommonParameterD", CommonParameterD);
        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "CommonParameterE", CommonParameterE);


        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "MoveDistance", MoveDistance);

        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "MoveTime", MoveTime);

        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "MoveSpeed", MoveSpeed);

        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "RollSpeed", RollSpeed);

        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "RotateSpeed", RotateSpeed);

        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "RotateAngle", RotateAngle);

        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "RotateTime", RotateTime);

        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "OverTurnTime", OverTurnTime);

        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "StandWaitTime", StandWaitTime);

        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "LieWaitTime", LieWaitTime);

        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "LieTime", LieTime);

        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "RockAngle", RockAngle);

        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "RockTime", RockTime);

        t_str += string.Format(" [{0}:{1}]", "RockNumber", RockNumber);

        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "JumpDistance", JumpDistance);

        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "JumpTime", JumpTime);

        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "JumpHeight", JumpHeight);

        t_str += string.Format(" [{0}:{1}]", "JumpNumber", JumpNumber);

        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "BabyOutsideScale", BabyOutsideScale);

        t_str += string.Format(" [{0}:{1}]", "BabyOutsideScore", BabyOutsideScore);

        t_str += string.Format(" [{0}:{1}]", "BabyLayerNumber", BabyLayerNumber);

        t_str += string.Format(" [{0}:{1}]", "BabyOnceLayerScore", BabyOnceLayerScore);

        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "BabyOnceLayerScale", BabyOnceLayerScale);

        t_str += string.Format(CultureInfo.InvariantCulture, " [{0}:{1}]", "ZombieRandomX", ZombieRandomX);

        // Sends a blank entry and then the finished line to the Unity console at error level.
        UnityEngine.Debug.LogError(string.Empty);

        UnityEngine.Debug.LogError(t_str);

        return t_str;
    }

    /// <summary>
    /// Kills this target's tweens and any pending wait timer, then tips the target flat and drops
    /// it to local y 0. The tilt and the drop are two separate 0.25-second tweens that run
    /// together. TrueDead then freezes the per-frame spin in Update.
    /// </summary>
    public void AnimalDead()//建议使用该方法
    {
        transform.DOKill(false);

        if (Ga_Wait != null)
        {
            Ga_Wait.transform.DOKill(false);
            Destroy(Ga_Wait);
        }


        // The y angle is brought into [0,360) so that the ranges below cover every case. A target
        // facing between 90 and 270 degrees tips to x = -90, and any other facing tips to +90. At
        // exactly 90 the first branch wins, and at exactly 270 the second wins.
        float t_rotAngleY = transform.localEulerAngles.y;
        if (t_rotAngleY >= 360)
        {
            t_rotAngleY -= 360;
        }
        if (t_rotAngleY < 0)
        {
            t_rotAngleY += 360;
        }
        if (t_rotAngleY >= 0 && t_rotAngleY <= 90)
        {
            transform.DOKill(false);
            transform.DOLocalRotate(new Vector3(90, transform.localEulerAngles.y, 0), 0.25f);
        }
        else if (t_rotAngleY >= 90 && t_rotAngleY <= 270)
        {
            transform.DOKill(false);
            transform.DOLocalRotate(new Vector3(-90, transform.localEulerAngles.y, 0), 0.25f);
        }
        else if (t_rotAngleY >= 270 && t_rotAngleY <= 360)
        {
            transform.DOKill(false);
            transform.DOLocalRotate(new Vector3(90, transform.localEulerAngles.y, 0), 0.25f);
        }
        else
        {
            transform.DOKill(false);
            transform.DOLocalRotate(new Vector3(90, transform.localEulerAngles.y, 0), 0.25f);
        }

        // Started without a DOKill, so it runs alongside the tilt tween set up above.
        transform.DOLocalMoveY(0, 0.25f, false);


        TrueDead = true;

    }

    /// <summary>
    /// The input format is what TargetAnimationToStrData writes: space-separated "[Key:Value]"
    /// items. A value must hold no space or colon, and a repeated key makes Dictionary.Add throw.
    /// Fractions are read, as written, with a "." whatever the culture.
    /// </summary>
    public void StrDataToTargetAnimation(string str)
    {
        // A missing step key, an item with no colon, or a key that appears twice throws an
        // exception before any field after the header is set.
        Dictionary<string, string> t_DicStr = new Dictionary<string, string>();//共有信息
        string[] t_str = str.Split(' ');//每項信息
        for (int i = 0; i < t_str.Length; i++)
        {
            // Empty pieces left by doubled spaces are skipped.
            if (!string.IsNullOrEmpty(t_str[i]))
            {
                string t_temp = t_str[i].Replace("[", string.Empty);
                t_temp = t_temp.Replace("]", string.Empty);
                string[] t_temp2 = t_temp.Split(':');//MoveNumber:1
                t_DicStr.Add(t_temp2[0], t_temp2[1]);
            }
        }

        // Without this key, AnimationNumber keeps its old value, and the loop below still expects
        // keys for that many steps.
        if (t_DicStr.ContainsKey("AnimationNumber"))
        {
            AnimationNumber = int.Parse(t_DicStr["AnimationNumber"]);
        }
        // The old list objects are emptied before being replaced, so any other holder of them sees
        // empty lists.
        AnimationList_Move.Clear();
        AnimationList_Rotate.Clear();

        AnimationList_Move = new List<Animation_Move>();
        AnimationList_Rotate = new List<Animation_Rotate>();

        // Each step index from 0 to AnimationNumber-1 must have both an AnimationListMove and an
        // AnimationListRotate key. A placeholder is added first, then overwritten with the parsed
        // value.
        for (int i = 0; i < AnimationNumber; i++)
        {
            AnimationList_Move.Add(Animation_Move.不移动);
            AnimationList_Rotate.Add(Animation_Rotate.不旋转);
            AnimationList_Move[i] = (Animation_Move)int.Parse(t_DicStr["AnimationListMove" + i]);
            AnimationList_Rotate[i] = (Animation_Rotate)int.Parse(t_DicStr["AnimationListRotate" + i]);
        }

        if (t_DicStr.ContainsKey("IsLoop"))
        {
            // Only the exact text "True" gives true. "true" or any other value gives false.
            IsLoop = t_DicStr["IsLoop"].Equals("True") ? true : false;
        }

        if (t_DicStr.ContainsKey("LoopIgnore"))
        {
            LoopIgnore = t_DicStr["LoopIgnore"].Equals("True") ? true : false;
        }

        if (t_DicStr.ContainsKey("LoopFromFirst"))
        {
            LoopFromFirst = t_DicStr["LoopFromFirst"].Equals("True") ? true : false;
        }
        if (t_DicStr.ContainsKey("IsOverTurn"))
        {
            IsOverTurn = t_DicStr["IsOverTurn"].Equals("True") ? true : false;
        }
        if (t_DicStr.ContainsKey("IsPhysics"))
        {
            IsPhysics = t_DicStr["IsPhysics"].Equals("True") ? true : false;
        }
        if (t_DicStr.ContainsKey("Mass"))
        {
            Mass = float.Parse(t_DicStr["Mass"], CultureInfo.InvariantCulture);
        }
        // Both vector keys go straight to the transform. Physics_Sca is set before the baby scale
        // below, so for a baby target BabyOutsideScale wins.
        if (t_DicStr.ContainsKey("Physics_Rot"))
        {
            transform.localEulerAngles = Parse(t_DicStr["Physics_Rot"]);
        }
        if (t_DicStr.ContainsKey("Physics_Sca"))
        {
            transform.localScale = Parse(t_DicStr["Physics_Sca"]);
        }


        if (t_DicStr.ContainsKey("CommonParameterA"))
        {
            CommonParameterA = float.Parse(t_DicStr["CommonParameterA"], CultureInfo.InvariantCulture);
        }
        if (t_DicStr.ContainsKey("CommonParameterB"))
        {
            CommonParameterB = float.Parse(t_DicStr["CommonParameterB"], CultureInfo.InvariantCulture);
        }
        if (t_DicStr.ContainsKey("CommonParameterC"))
        {
            CommonParameterC = float.Parse(t_DicStr["CommonParameterC"], CultureInfo.InvariantCulture);
        }
        if (t_DicStr.ContainsKey("CommonParameterD"))
        {
            CommonParameterD = float.Parse(t_DicStr["CommonParameterD"], CultureInfo.InvariantCulture);
        }
        if (t_DicStr.ContainsKey("CommonParameterE"))
        {
            CommonParameterE = float.Parse(t_DicStr["CommonParameterE"], CultureInfo.InvariantCulture);
        }

        if (t_DicStr.ContainsKey("MoveDistance"))
        {
            MoveDistance = float.Parse(t_DicStr["MoveDistance"], CultureInfo.InvariantCulture);
        }

        if (t_DicStr.ContainsKey("MoveTime"))
        {
            MoveTime = float.Parse(t_DicStr["MoveTime"], CultureInfo.InvariantCulture);
        }

        if (t_DicStr.ContainsKey("MoveSpeed"))
        {
            MoveSpeed = float.Parse(t_DicStr["MoveSpeed"], CultureInfo.InvariantCulture);
        }

        if (t_DicStr.ContainsKey("RollSpeed"))
        {
            RollSpeed = float.Parse(t_DicStr["RollSpeed"], CultureInfo.InvariantCulture);
        }

        if (t_DicStr.ContainsKey("RotateSpeed"))
        {
            RotateSpeed = float.Parse(t_DicStr["RotateSpeed"], CultureInfo.InvariantCulture);
        }

        if (t_DicStr.ContainsKey("RotateAngle"))
        {
            RotateAngle = float.Parse(t_DicStr["RotateAngle"], CultureInfo.InvariantCulture);
        }
        if (t_DicStr.ContainsKey("RotateTime"))
        {
            RotateTime = float.Parse(t_DicStr["RotateTime"], CultureInfo.InvariantCulture);
        }

        if (t_DicStr.ContainsKey("OverTurnTime"))
        {
            OverTurnTime = float.Parse(t_DicStr["OverTurnTime"], CultureInfo.InvariantCulture);
        }
        if (t_DicStr.ContainsKey("StandWaitTime"))
        {
            StandWaitTime = float.Parse(t_DicStr["StandWaitTime"], CultureInfo.InvariantCulture);
        }
        if (t_DicStr.ContainsKey("LieWaitTime"))
        {
            LieWaitTime = float.Parse(t_DicStr["LieWaitTime"], CultureInfo.InvariantCulture);
        }

        if (t_DicStr.ContainsKey("LieTime"))
        {
            LieTime = float.Parse(t_DicStr["LieTime"], CultureInfo.InvariantCulture);
        }

        if (t_DicStr.ContainsKey("RockAngle"))
        {
            RockAngle = float.Parse(t_DicStr["RockAngle"], CultureInfo.InvariantCulture);
        }
        if (t_DicStr.ContainsKey("RockTime"))
        {
            RockTime = float.Parse(t_DicStr["RockTime"], CultureInfo.InvariantCulture);
        }
        if (t_DicStr.ContainsKey("RockNumber"))
        {
            RockNumber = int.Parse(t_DicStr["RockNumber"]);
        }
        if (t_DicStr.ContainsKey("JumpDistance"))
        {
            JumpDistance = float.Parse(t_DicStr["JumpDistance"], CultureInfo.InvariantCulture);
        }
        if (t_DicStr.ContainsKey("JumpTime"))
        {
            JumpTime = float.Parse(t_DicStr["JumpTime"], CultureInfo.InvariantCulture);
        }
        if (t_DicStr.ContainsKey("JumpHeight"))
        {
            JumpHeight = float.Parse(t_DicStr["JumpHeight"], CultureInfo.InvariantCulture);
        }
        if (t_DicStr.ContainsKey("JumpNumber"))
        {
            JumpNumber = int.Parse(t_DicStr["JumpNumber"]);//说明 -1 随机跳 0 按照 1 2 3顺序 
        }

        if (t_DicStr.ContainsKey("BabyOutsideScale"))
        {
            BabyOutsideScale = float.Parse(t_DicStr["BabyOutsideScale"], CultureInfo.InvariantCulture);
            // The scale and the score are applied to the object only when TargetPrefab.SetBaby is
            // true. The fields themselves are stored either way.
            if (GetComponent<TargetPrefab>().SetBaby)
            {
                transform.localScale = Vector3.one * BabyOutsideScale;
            }
        }

        if (t_DicStr.ContainsKey("BabyOutsideScore"))
        {
            BabyOutsideScore = int.Parse(t_DicStr["BabyOutsideScore"]);
            if (GetComponent<TargetPrefab>().SetBaby)
            {
                GetComponent<TargetPrefab>().Score = BabyOutsideScore;
            }
        }

        if (t_DicStr.ContainsKey("BabyLayerNumber"))
        {
            BabyLayerNumber = int.Parse(t_DicStr["BabyLayerNumber"]);
        }

        if (t_DicStr.ContainsKey("BabyOnceLayerScore"))
        {
            BabyOnceLayerScore = int.Parse(t_DicStr["BabyOnceLayerScore"]);
        }

        if (t_DicStr.ContainsKey("BabyOnceLayerScale"))
        {
            BabyOnceLayerScale = float.Parse(t_DicStr["BabyOnceLayerScale"], CultureInfo.InvariantCulture);
        }

        if (t_DicStr.ContainsKey("ZombieRandomX"))
        {
            ZombieRandomX = float.Parse(t_DicStr["ZombieRandomX"], CultureInfo.InvariantCulture);
        }

        // Outside edit mode the loaded pose is captured at once as the initial state. In edit mode
        // AnimationPlay captures it instead. With IsOverTurn set, this step replaces any
        // Physics_Rot rotation with (0,180,0).
        if (!UIManager._inst.IsEdit)
        {
            SaveInitialState();
        }

        // _newTargetType is not read from the string, so it must already be set when this runs.
        // Each helper component is added only if it is missing, so a second load adds no
        // duplicate.
        switch (_newTargetType)
        {
            case NewTargetType.默认:
                break;
            case NewTargetType.蜂巢:
                if (!gameObject.GetComponent<TargetSpecialForBeehive>())
                {
                    gameObject.AddComponent<TargetSpecialForBeehive>();
                }
                break;
            case NewTargetType.人质和匪徒:
            case NewTargetType.匪徒:
                if (!gameObject.GetComponent<TargetSpecialForHostage>())
                {
                    gameObject.AddComponent<TargetSpecialForHostage>();
                }
                break;
        }
    }

    /// <summary>
    /// Removes one layer for each hit. Example: 3 layers, score 10 (+5 per layer), scale 1 (-0.2
    /// per layer). The first hit gives score 15 and scale 0.8, the second gives score 20 and scale
    /// 0.6, and the third reaches 0 and reports the target dead without changing the score.
    /// </summary>
    public void Baby_Hit()
    {
        BabyLayerNumber--;
        if (BabyLayerNumber <= 0)
        {
            _GameManager._inst.OneTargetDead();
        }
        else
        {
            BabyOutsideScore = BabyOutsideScore + BabyOnceLayerScore;
            GetComponent<TargetPrefab>().Score = BabyOutsideScore;

            BabyOutsideScale = BabyOutsideScale - BabyOnceLayerScale;

            transform.localScale = Vector3.one * BabyOutsideScale;

            GetComponent<TargetPrefab>().ClearMeshAndCollision(false);

        }
    }

    /// <summary>
    /// The order matters: the overturn rotation is applied before Initial_Rot is read, so the
    /// stored rotation is (0,180,0). The position is stored as it is.
    /// </summary>
    public void SaveInitialState()
    {
        IsSaveInitial = true;
        Initial_Pos = transform.localPosition;
        if (IsOverTurn)
        {
            transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        Initial_Rot = transform.localEulerAngles;
    }

    public void AnimationStop()
    {
        // Both being zero is taken to mean no pose was ever saved. In that case the method returns
        // before IsPlaying is cleared.
        if (Initial_Pos == Vector3.zero && Initial_Rot == Vector3.zero)
        {
            return;
        }
        if (IsPlaying)
        {
            // Resets the direction so that the next play starts forward, then stops tweens, the
            // wait timer and any spin before the pose is restored.
            NowIsNegative = false;
            transform.DOKill(false);

            if (Ga_Wait != null)
            {
                Ga_Wait.transform.DOKill(false);
                Destroy(Ga_Wait);
            }

            UpdateRotateSpeed = Vector3.zero;

            // A target that follows a track goes back under TargetParent, where its initial pose was
            // saved, and finds its track again at the next play.
            if (MB_LineRenderer != null)
            {
                transform.SetParent(_GameManager._inst.TargetParent.transform);
                MB_LineRenderer = null;
            }

            transform.localPosition = Initial_Pos;
            transform.localEulerAngles = Initial_Rot;
        }
        IsPlaying = false;
    }

    /// <summary>
    /// Local x at the moment the play started. The walking step heads toward a quarter of this
    /// value.
    /// </summary>
    private float Basic_PosX = 0;

    public NewTargetType _newTargetType;

    /// <summary>
    /// Index of the step that is running. It is reset to 0 by AnimationPlay and moved by
    /// CheckOnceAniFinish.
    /// </summary>
    public int NowAnimationNumber = 0;

    /// <summary>
    /// Number of halves of the current step that have not yet reported. ShowAnimation sets it to 2,
    /// one for the move and one for the rotate.
    /// </summary>
    private int OnceAniNumber = 0;

    /// <summary>
    /// Step index plus one, stored when ShowAnimation is called while paused. Update uses it to
    /// restart that step after unpause, and 0 means nothing is waiting.
    /// </summary>
    private int Pause_NowAnimationNumber = 0;

    private static TweenCallback cj;

    /// <summary>
    /// While true, ShowAnimation records the step instead of starting it, and Update applies no
    /// spin.
    /// </summary>
    public bool IsPause = false;

    /// <summary>
    /// Track line and track object picked by GotoTrack. A non-null MB_LineRenderer marks the target
    /// as riding a track until AnimationStop clears it.
    /// </summary>
    private LineRenderer MB_LineRenderer;

    private TrueTrack MB_TrueTrack;

    /// <summary>
    /// Index of the track point the target last reached.
    /// </summary>
    private int number = 0;  //循环的个数

    /// <summary>
    /// True while the target retraces the track from its last point back toward point 0.
    /// </summary>
    private bool GoBack = false;//是否返回原始点

    /// <summary>
    /// Restarts the sequence from step 0 in the current direction, clearing pause and death first.
    /// Any tweens left from an earlier run are killed before the first step starts.
    /// </summary>
    public void AnimationPlay()
    {
        Debug.Log("AnimationPlay*************000");

        // Recorded on every play, so the walking step aims at a quarter of the x position the
        // target had when this play began.
        Basic_PosX = transform.localPosition.x;

        if (UIManager._inst.IsEdit && !IsPlaying)
        {
            SaveInitialState();
        }
        IsPause = false;
        IsPlaying = true;
        NowAnimationNumber = 0;
        TrueDead = false;
        transform.DOKill(false);

        if (_newTargetType == NewTargetType.人质和匪徒 || _newTargetType == NewTargetType.匪徒)
        {
            if (!gameObject.GetComponent<TargetSpecialForHostage>())
            {
                gameObject.AddComponent<TargetSpecialForHostage>();
            }
            gameObject.GetComponent<TargetSpecialForHostage>().Begin();
            // Hostage types start lying flat after Begin.
            transform.localEulerAngles = new Vector3(90, 0, 0);
        }

        ShowAnimation();
    }

    private void ShowAnimation()
    {
        // A target that has been shot starts no more steps, and the step chain ends here.
        if(transform.GetComponent<TargetPrefab>().Shooted)
        {
            return;
        }

        if (IsPause)
        {
            // Stores the index plus one, so that step 0 can still be told apart from the 0 that
            // means nothing is pending.
            Pause_NowAnimationNumber = NowAnimationNumber + 1;
            return;
        }
        // Both the move case and the rotate case below must report once, by decrementing and
        // calling CheckOnceAniFinish, before the step counts as finished.
        OnceAniNumber = 2;
        if (NowAnimationNumber >= AnimationList_Move.Count)
        {
            return;
        }
        Animation_Move anm = AnimationList_Move[NowAnimationNumber];
        switch (anm)
        {
            case Animation_Move.不移动:
                OnceAniNumber--;
                CheckOnceAniFinish();
                break;
            case Animation_Move.水平移动:
                // Linear move along local x. Example: x = 2, MoveDistance 3, going backward gives
                // an end x of -1 after MoveTime seconds.
                transform.DOLocalMoveX(transform.localPosition.x + ((NowIsNegative ? -1 : 1) * MoveDistance), (MoveTime)).SetEase(Ease.Linear).OnComplete(
                () =>
                {
                    OnceAniNumber--;
                    CheckOnceAniFinish();
                });
                break;
            case Animation_Move.垂直移动:
                transform.DOLocalMoveY(transform.localPosition.y + ((NowIsNegative ? -1 : 1) * MoveDistance), (MoveTime)).SetEase(Ease.Linear).OnComplete(
                () =>
                {
                    OnceAniNumber--;
                    CheckOnceAniFinish();
                });
                break;
            case Animation_Move.跳跃:
                // The Vector3 built from two numbers has z = 0, so the jump moves only along x
                // (±JumpDistance) and returns to the same y.
                transform.DOLocalJump(
                    transform.localPosition + new Vector3((NowIsNegative ? -1 : 1) * JumpDistance, 0)
                    , JumpHeight
                    , JumpNumber
                    , JumpTime
                    ).SetEase(Ease.Linear).OnComplete(
                () =>
                {
                    OnceAniNumber--;
                    CheckOnceAniFinish();
                });
                break;
            case Animation_Move.圆形移动:
                break;
            case Animation_Move.待机:
                // The empty "wait" object acts as a timer. Its 10-unit move means nothing; only
                // its duration, StandWaitTime, matters. Keeping it in Ga_Wait lets AnimalDead and
                // AnimationStop kill the pending callback. The callback destroys this object, not
                // Ga_Wait, which the rotate channel's own timer may hold by then.
                Ga_Wait = new GameObject("wait");
                GameObject t_wait = Ga_Wait;
                Ga_Wait.transform.DOLocalMoveX(Ga_Wait.transform.localPosition.x + 10, StandWaitTime).SetEase(Ease.Linear).OnComplete(
                () =>
                {
                    Destroy(t_wait);
                    OnceAniNumber--;
                    CheckOnceAniFinish();
                });
                break;
            case Animation_Move.不规则移动:
                GotoTrack();
                break;
            case Animation_Move.丧尸:
                // The walking step reports its move half at once, before its tweens start. If the
                // rotate half then finishes the step and a next step follows, the DOKill in
                // CheckOnceAniFinish stops these tweens as well.
                OnceAniNumber--;
                CheckOnceAniFinish();
                #region
                // The step walks to local z = 15 at MoveSpeed units per second and to x =
                // Basic_PosX/4 at one eighth of that speed. Example: z = 45 with MoveSpeed 5 takes
                // 6 s, and an x distance of 6 takes 8·6/5 = 9.6 s.
                transform.DOLocalMoveZ(15, (transform.localPosition.z - 15) / MoveSpeed)
                    .SetEase(Ease.Linear)
                    .OnComplete(() => { });

                transform.DOLocalMoveX(Basic_PosX / 4, 8 * Mathf.Abs(transform.localPosition.x - Basic_PosX / 4) / MoveSpeed)
                    .SetEase(Ease.Linear);
                #endregion
                break;
            default:
                break;
        }

        Animation_Rotate ar = AnimationList_Rotate[NowAnimationNumber];
        switch (ar)
        {
            case Animation_Rotate.不旋转:
                OnceAniNumber--;
                CheckOnceAniFinish();
                break;
            case Animation_Rotate.垂直旋转_单次:
                // FastBeyond360 turns the full RotateAngle, so an angle above 360 still produces
                // whole extra turns instead of taking the shortest path.
                transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x + (NowIsNegative ? -1 : 1) * RotateAngle, transform.localEulerAngles.y, transform.localEulerAngles.z), (RotateTime), RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(
               () =>
               {
                   OnceAniNumber--;
                   CheckOnceAniFinish();
               });
                break;
            case Animation_Rotate.垂直旋转_循环:
                // The spin is counted as done at once without calling CheckOnceAniFinish, and
                // Update then turns the target until UpdateRotateSpeed is zeroed. The step
                // advances only when the move half reports after this point.
                OnceAniNumber--;
                UpdateRotateSpeed = new Vector3((NowIsNegative ? -1 : 1) * RotateSpeed, UpdateRotateSpeed.y, UpdateRotateSpeed.z);
                break;
            case Animation_Rotate.水平旋转_单次:
                transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y + (NowIsNegative ? -1 : 1) * RotateAngle, transform.localEulerAngles.z), (RotateTime), RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(
                      () =>
                      {
                          OnceAniNumber--;
                          CheckOnceAniFinish();
                      });
                break;
            case Animation_Rotate.水平旋转_循环:
                OnceAniNumber--;
                UpdateRotateSpeed = new Vector3(UpdateRotateSpeed.x, (NowIsNegative ? -1 : 1) * RotateSpeed, UpdateRotateSpeed.z);
                break;
            case Animation_Rotate.滚动:
                OnceAniNumber--;
                UpdateRotateSpeed = new Vector3(UpdateRotateSpeed.x, UpdateRotateSpeed.y, (NowIsNegative ? -1 : 1) * RollSpeed);
                break;
            case Animation_Rotate.卧倒:
                // The starting -90 is replaced in both branches. A target facing between 90 and
                // 270 degrees lies to -90, and any other facing lies to +90. It then waits
                // LieWaitTime on a timer and stands back up to x = 0 before reporting.
                float t_angleZ = -90;
                if (transform.localEulerAngles.y >= 90 && transform.localEulerAngles.y <= 270)
                {
                    t_angleZ = -90;
                }
                else
                {
                    t_angleZ = 90;
                }

                transform.DOLocalRotate(new Vector3(t_angleZ, transform.localEulerAngles.y, transform.localEulerAngles.z), (LieTime), RotateMode.Fast).SetEase(Ease.Linear)
                    .OnComplete(
                    () =>
                    {
                        Ga_Wait = new GameObject("wait");
                        Ga_Wait.transform.DOLocalMoveX(Ga_Wait.transform.localPosition.x + 10, (LieWaitTime)).SetEase(Ease.Linear)
                        .OnComplete(
                         () =>
                         {
                             Destroy(Ga_Wait);
                             transform.DOLocalRotate(new Vector3(0, transform.localEulerAngles.y, transform.localEulerAngles.z), (LieTime), RotateMode.Fast).SetEase(Ease.Linear).OnComplete(
                                 () =>
                                 {
                                     OnceAniNumber--;
                                     CheckOnceAniFinish();
                                 });
                         });
                    });
                break;
            case Animation_Rotate.晃动:
                GotoRock(RockNumber);
                break;
            case Animation_Rotate.待机:
                Ga_Wait = new GameObject("wait");
                Ga_Wait.transform.DOLocalMoveX(Ga_Wait.transform.localPosition.x + 10, StandWaitTime).SetEase(Ease.Linear).OnComplete(
                () =>
                {
                    Destroy(Ga_Wait);
                    OnceAniNumber--;
                    CheckOnceAniFinish();
                });

                break;
            case Animation_Rotate.左右摇摆:
                // Both swings hide the renderers of child objects named "Mass" and "Track" before
                // swinging. Four quarter swings of RockTime each go to +RockAngle, 0, -RockAngle
                // and 0 again, so the step lasts 4·RockTime.
                transform.Find("Mass").transform.GetComponent<MeshRenderer>().enabled = false;
                transform.Find("Track").transform.GetComponent<MeshRenderer>().enabled = false;
                Ga_Wait = new GameObject("wait");
                float t_rockTime = 1;
                transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, RockAngle), (RockTime)).SetEase(Ease.OutSine).OnComplete(
                 () =>
                 {
                     if (AnimationList_Move[NowAnimationNumber] == Animation_Move.不移动)
                     {
                         transform.DOKill(false);
                     }
                     // Each quarter-swing kills the previous tween first, so only one rotation
                     // drives the transform at a time. A step that also moves keeps its move
                     // tween, whose end reports the move channel.
                     transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0), (RockTime)).SetEase(Ease.InSine).OnComplete(
                       () =>
                       {
                           if (AnimationList_Move[NowAnimationNumber] == Animation_Move.不移动)
                           {
                               transform.DOKill(false);
                           }
                           transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, -RockAngle), (RockTime)).SetEase(Ease.OutSine).OnComplete(() =>
                           {
                               if (AnimationList_Move[NowAnimationNumber] == Animation_Move.不移动)
                               {
                                   transform.DOKill(false);
                               }
                               transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0), (RockTime)).SetEase(Ease.InSine).OnComplete(
                               () =>
                               {
                                   Destroy(Ga_Wait);
                                   OnceAniNumber--;
                                   CheckOnceAniFinish();
                               });
                           });
                       });
                 });
                break;
            case Animation_Rotate.前后摇摆:
                transform.Find("Mass").transform.GetComponent<MeshRenderer>().enabled = false;
                transform.Find("Track").transform.GetComponent<MeshRenderer>().enabled = false;
                Ga_Wait = new GameObject("wait");
                float t_rockTime2 = 1;
                // Same pattern as the side swing but around local x, and it also hides the same
                // two child renderers.
                transform.DOLocalRotate(new Vector3(RockAngle, transform.localEulerAngles.y, transform.localEulerAngles.z), (RockTime)).SetEase(Ease.OutSine).OnComplete(
                  () =>
                  {
                      if (AnimationList_Move[NowAnimationNumber] == Animation_Move.不移动)
                      {
                          transform.DOKill(false);
                      }
                      transform.DOLocalRotate(new Vector3(0, transform.localEulerAngles.y, transform.localEulerAngles.z), (RockTime)).SetEase(Ease.InSine).OnComplete(
                        () =>
                        {
                            if (AnimationList_Move[NowAnimationNumber] == Animation_Move.不移动)
                            {
                                transform.DOKill(false);
                            }
                            transform.DOLocalRotate(new Vector3(-RockAngle, transform.localEulerAngles.y, transform.localEulerAngles.z), (RockTime)).SetEase(Ease.OutSine).OnComplete(() =>
                            {
                                if (AnimationList_Move[NowAnimationNumber] == Animation_Move.不移动)
                                {
                                    transform.DOKill(false);
                                }
                                transform.DOLocalRotate(new Vector3(0, transform.localEulerAngles.y, transform.localEulerAngles.z), (RockTime)).SetEase(Ease.InSine).OnComplete(
                                () =>
                                {
                                    Destroy(Ga_Wait);
                                    OnceAniNumber--;
                                    CheckOnceAniFinish();
                                });
                            });
                        });
                  });
                break;
            case Animation_Rotate.站立:
                // Reverse of the lie-down step: the target stands up to x = 0, waits LieWaitTime,
                // then lies back down to ±90 chosen by the same facing rule before it reports.
                float t_angleZ_12 = -90;
                if (transform.localEulerAngles.y >= 90 && transform.localEulerAngles.y <= 270)
                {
                    t_angleZ_12 = -90;
                }
                else
                {
                    t_angleZ_12 = 90;
                }
                transform.DOLocalRotate(new Vector3(0, transform.localEulerAngles.y, transform.localEulerAngles.z), (LieTime), RotateMode.Fast).SetEase(Ease.Linear)
                    .OnComplete(
                    () =>
                    {
                        Ga_Wait = new GameObject("wait");
                        Ga_Wait.transform.DOLocalMoveX(Ga_Wait.transform.localPosition.x + 10, (LieWaitTime)).SetEase(Ease.Linear)
                        .OnComplete(
                         () =>
                         {
                             Destroy(Ga_Wait);
                             transform.DOLocalRotate(new Vector3(t_angleZ_12, transform.localEulerAngles.y, transform.localEulerAngles.z), (LieTime), RotateMode.Fast).SetEase(Ease.Linear).OnComplete(
                                 () =>
                                 {
                                     OnceAniNumber--;
                                     CheckOnceAniFinish();
                                 });
                         });
                    });
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Called each time one half of a step reports. When both halves are done it picks the next
    /// index and starts it. When only one half is done, it can start the 180-degree turn that the
    /// rotate half waits for.
    /// </summary>
    private void CheckOnceAniFinish()
    {
        if(GetComponent<TargetPrefab>().Shooted)
        {
            return;
        }

        if (OnceAniNumber == 0)
        {
            if (NowIsNegative == false)
            {
                // Stepping past the last index turns the sequence around, or restarts it from step
                // 0 when LoopFromFirst is set.
                NowAnimationNumber++;

                if (NowAnimationNumber >= AnimationNumber)
                {
                    NowAnimationNumber--;

                    if (LoopIgnore)
                    {
                        NowAnimationNumber--;
                    }

                    if (LoopFromFirst)
                    {
                        NowAnimationNumber = 0;
                    }
                    else
                    {
                        NowIsNegative = true;
                    }


                    // Without IsLoop the sequence stops here. Only the index and direction are
                    // updated, no further step starts, and a spin of the last step stops.
                    if (IsLoop == false)
                    {
                        UpdateRotateSpeed = Vector3.zero;
                        return;
                    }
                }
                else
                {
                    // A step with neither a move nor a rotate acts as an end marker and turns the
                    // direction backward. Example: for steps [A, B, empty, C], after B the empty
                    // step plays backward, then B and A reversed, so C is never reached going
                    // forward.
                    if (AnimationList_Move[NowAnimationNumber] == Animation_Move.不移动 && AnimationList_Rotate[NowAnimationNumber] == Animation_Rotate.不旋转)
                    {
                        NowIsNegative = true;

                        if (IsLoop == false)
                        {
                            UpdateRotateSpeed = Vector3.zero;
                            return;
                        }
                    }
                }

                // Keeps LoopIgnore from driving the index below 0. Example: with one step, 1 goes
                // to 0 and then to -1, and is clamped back to 0.
                NowAnimationNumber = Mathf.Max(0, NowAnimationNumber);

                // Clears the spin of the step that just ended, so that it does not carry into the
                // next step.
                UpdateRotateSpeed = Vector3.zero;

                transform.DOKill(false);
                ShowAnimation();
            }
            else
            {
                // Going backward, falling off the front turns the direction forward again,
                // starting at step 0, or at step 1 under LoopIgnore.
                NowAnimationNumber--;

                if (NowAnimationNumber < 0)
                {
                    NowAnimationNumber = 0;
                    
                    if(LoopIgnore)
                    {
                        NowAnimationNumber = 1;
                    }

                    NowIsNegative = false;
                }

                UpdateRotateSpeed = Vector3.zero;

                transform.DOKill(false);

                // Clamps the LoopIgnore restart at 1 when there is only one step. Example: with
                // AnimationNumber 1 the index becomes 0.
                NowAnimationNumber = Mathf.Min(NowAnimationNumber, AnimationNumber - 1);

                ShowAnimation();
            }

        }
        else
        {
            // Only the move half has reported so far. A rotate of type 移动完成后旋转180 reports nothing
            // in ShowAnimation; it starts its half-turn here instead. The turn is ±180 on y,
            // resets x and z to 0, and then reports the rotate half.
            if (AnimationList_Rotate[NowAnimationNumber] == Animation_Rotate.移动完成后旋转180)
            {
                transform.DOLocalRotate(new Vector3(0, transform.localEulerAngles.y + (NowIsNegative ? -1 : 1) * 180, 0), OverTurnTime, RotateMode.FastBeyond360)
                    .OnComplete(
                  () =>
                  {
                      OnceAniNumber--;
                      CheckOnceAniFinish();
                  });
            }
        }
    }

    /// <summary>
    /// Outside edit mode, AnimationPlay is delayed by a 0.01-second tween on a throwaway object, so
    /// it runs on a later frame rather than inside Start. In edit mode nothing plays automatically.
    /// </summary>
    void Start()
    {
        if (UIManager._inst.IsEdit)
        {
            return;
        }
        else
        {
            GameObject _ga0 = new GameObject(string.Empty);
            _ga0.transform.localScale = Vector3.zero;

            _ga0.transform.DOScaleX(1, 0.01f).OnComplete(() =>
                {
                    Destroy(_ga0);

                    AnimationPlay();
                });
        }
    }

    void Update()
    {
        if (TrueDead)
        {
            return;
        }

        // The spin is skipped while the target is dead, shot or paused.
        if (transform.GetComponent<TargetPrefab>().Shooted)
        {
            return;
        }

        if (IsPause)
        {
            return;
        }
        else
        {
            // Pause stores the step index plus one. After unpause, that step is started again from
            // its beginning, and the 0 sentinel means there is nothing to resume.
            if (Pause_NowAnimationNumber != 0)
            {
                ShowAnimation();
                Pause_NowAnimationNumber = 0;
            }
            // Turns by degrees per second scaled by frame time. Example: a RotateSpeed of 90 gives
            // a quarter turn per second around that axis.
            transform.Rotate(UpdateRotateSpeed.x * Time.deltaTime, UpdateRotateSpeed.y * Time.deltaTime, UpdateRotateSpeed.z * Time.deltaTime);
        }
    }

    #region GotoTrack

    /// <summary>
    /// 赶往自动轨迹
    /// </summary>
    private void GotoTrack()
    {
        // The track is resolved once a play. After that, MB_LineRenderer stays set and later calls
        // do nothing, while TargetMove keeps looping by itself, until AnimationStop clears it.
        if (MB_LineRenderer == null)
        {
            // The track belongs to the first other TargetPrefab under TargetParent whose
            // TargetPrefab.AnimationNumber equals this target's own value. If no other target
            // matches, trackOwner stays null and the lookups below throw.
            int t_ID = GetComponent<TargetPrefab>().AnimationNumber;
            GameObject trackOwner = null;
            TargetPrefab[] targets = _GameManager._inst.TargetParent.GetComponentsInChildren<TargetPrefab>();
            for (int i = 0; i < targets.Length; i++)
            {
                if (targets[i].transform != transform)
                {
                    if (targets[i].AnimationNumber == t_ID)
                    {
                        trackOwner = targets[i].gameObject;
                        break;
                    }
                }
            }

            MB_LineRenderer = trackOwner.GetComponentInChildren<LineRenderer>();
            MB_TrueTrack = trackOwner.GetComponentInChildren<TrueTrack>();


            GoBack = false;
            number = 0;
            // The target is reparented under the TrueTrack, its scale is reset to one, and it is
            // placed on point 0. The line points are then applied as local positions under that
            // object.
            transform.SetParent(MB_TrueTrack.transform);
            transform.localScale = Vector3.one;
            transform.localPosition = MB_LineRenderer.GetPosition(number);
            TargetMove();
        }
    }

    /// <summary>
    /// Moves one segment at a time at constant speed. Each duration is the segment length divided
    /// by TrackSpeed, so a 6-unit segment at speed 3 takes 2 s. Each completion callback calls this
    /// method again, so the target keeps going until it is shot or its tweens are killed.
    /// </summary>
    private void TargetMove()
    {
        if (transform.GetComponent<TargetPrefab>().Shooted)
        {
            return;
        }

        if (GoBack == false)
        {
            if (number + 1 >= MB_LineRenderer.positionCount)
            {
                // At the last point, a closed track runs straight back to point 0 and starts over.
                // With TrackGoBack the target retraces the points in reverse instead (a one-point
                // track has none to retrace, so the target stays on it).
                if (MB_TrueTrack.TrackGoBack == false)
                {
                    transform.DOKill(false);
                    float t_Dis = Vector3.Distance(MB_LineRenderer.GetPosition(MB_LineRenderer.positionCount - 1), MB_LineRenderer.GetPosition(0));
                    float t_Time = t_Dis / MB_TrueTrack.TrackSpeed;
                    transform.DOLocalMove(MB_LineRenderer.GetPosition(0), t_Time).SetEase(Ease.Linear)
                        .OnComplete(
                        () =>
                        {
                            number = 0;
                            TargetMove();
                        });
                }
                else if (number > 0)
                {
                    GoBack = true;
                    TargetMove();
                }
            }
            else//没又到头
            {
                transform.DOKill(false);
                float t_Dis = Vector3.Distance(MB_LineRenderer.GetPosition(number), MB_LineRenderer.GetPosition(number + 1));
                float t_Time = t_Dis / MB_TrueTrack.TrackSpeed;
                transform.DOLocalMove(MB_LineRenderer.GetPosition(number + 1), t_Time).SetEase(Ease.Linear)
                    .OnComplete(
                    () =>
                    {
                        number++;
                        TargetMove();
                    });

            }
        }
        else//回到原点
        {
            // Retraces one segment toward point 0. Example on a 3-point track: the target goes
            // 0→1→2, then 2→1→0, then forward again once number reaches 0.
            transform.DOKill(false);
            float t_Dis = Vector3.Distance(MB_LineRenderer.GetPosition(number), MB_LineRenderer.GetPosition(number - 1));
            float t_Time = t_Dis / MB_TrueTrack.TrackSpeed;
            transform.DOLocalMove(MB_LineRenderer.GetPosition(number - 1), t_Time).SetEase(Ease.Linear)
               .OnComplete(
              () =>
              {
                  number--;
                  if (number - 1 < 0)
                  {
                      GoBack = false;
                  }
                  TargetMove();
              });
        }
    }

    #endregion

    #region Rock

    /// <summary>
    /// Rocks around local z. rockNumber is a local copy counting down the passes left. The first
    /// pass swings +RockAngle and then -2·RockAngle, each middle pass swings +2 and then -2 times
    /// RockAngle, and a final +RockAngle returns to the start and reports. Example: angle 10, two
    /// passes, time 0.5 gives z values 10, -10, 10, -10, 0 over 4·2·0.5 = 4 s.
    /// </summary>
    private void GotoRock(int rockNumber)
    {
        if (transform.GetComponent<TargetPrefab>().Shooted)
        {
            return;
        }

        // This branch is tested first, so a RockNumber of 0 or less makes a single +RockAngle turn
        // and reports. It does not swing back.
        if (rockNumber <= 0) //回归原位
        {
            transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + RockAngle), (RockTime), RotateMode.FastBeyond360)
                .SetEase(Ease.Linear).OnComplete(() =>
                {
                    OnceAniNumber--;
                    CheckOnceAniFinish();
                });
        }
        else if (rockNumber == RockNumber)//开始顺时针
        {
            transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + RockAngle), (RockTime), RotateMode.FastBeyond360)
                .SetEase(Ease.Linear).OnComplete(
                () =>
                {
                    transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + (-RockAngle) * 2), (2 * RockTime), RotateMode.FastBeyond360).SetEase(Ease.Linear)
                    .OnComplete(
                    () =>
                    {
                        rockNumber--;
                        GotoRock(rockNumber);
                    });
                });

        }
        else//顺时针
        {
            transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + RockAngle * 2), 2 * (RockTime), RotateMode.FastBeyond360)
                .SetEase(Ease.Linear).OnComplete(
                () =>
                {
                    transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + (-RockAngle) * 2), 2 * (RockTime), RotateMode.FastBeyond360).SetEase(Ease.Linear)
                    .OnComplete(
                    () =>
                    {
                        rockNumber--;
                        GotoRock(rockNumber);
                    });
                });
        }
    }

    #endregion
}
