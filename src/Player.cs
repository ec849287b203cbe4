/*
 * Runs the player's bow from one state to the next: Update reads the mouse and moves through
 * PlayerState from Stay to DrawBow to Aim, and a release in Aim moves it to WaitForEnd. Update
 * also drives the shoot animator forward and back through Ani_X, and DOTween moves the bow toward
 * the camera. The bow's local Z is turned into the WorldCamera sensor width and the AimCamera
 * focal length, which zooms both views as the bow is drawn. While aiming, mouse motion builds up
 * in Pos_Axis and shift, and that offset is split between the lens shifts of the two cameras.
 * Setting the state to Stay asks the pool for an arrow, NowArrowCall attaches the arrow to the
 * finger, and releasing the button fires it through ArrowShoot.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//玩家类
public class Player : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the instance, so it is null until a Player has awoken and then refers to
    /// the one that awoke most recently.
    /// </summary>
    public static Player _inst;
    
    //玩家状态
    private PlayerState mPlayerState;

    [Header("实体：玩家瞄准")]
    public GameObject Ga_Aim;
    [Header("实体：弓")]
    public GameObject Ga_Bow;
    [Header("预设体：箭")]
    public Arrow ArrowPrefab;
    [Header("箭的初始位置")]
    public GameObject ArrowObj;
    [Header("预设体：摄像机")]
    public Camera CameraPrefab;
    [Header("世界用摄像机")]
    public Camera WorldCamera;
    [Header("瞄准用摄像机")]
    public Camera AimCamera;
    [Header("瞄准镜显示世界")]
    public RawImage RawImgMagnifier;
    [Header("瞄准镜显示世界-位置修正参考体")]
    public RawImage RawImgMagnifierBasic;
    [Header("瞄准镜转化世界-位置修正参考体")]
    public GameObject Ga_AimToWorld;
    [Header("瞄准镜转化世界-箭实体生成参考体")]
    public GameObject Ga_ArrowBorn;

    [Header("稳固性系数")]
    public float Robustness = 1;
    [Header("滑动系数")]
    public float SlidingProperty = 0.001f;
    [Header("滑动界限")]
    public float SlidingMax = 0.001f;

    public Camera NewCameraForMagnifier;
    public RawImage NewRawImgMagnifier;
    public GameObject Ga_AimMesh;
    public GameObject Cube;
    public GameObject Cube1;

    public Vector3 WindVector;
    public Animator ShootAnimator;

    public int BowNumber, ArrowNumber, AimNumber;

    [Header("开弓时间")]
    public float DrawBowTime;
    [Header("瞄准镜放大系数")]
    public float MangifierRatio;

    /// <summary>
    /// Total aim offset. Update clamps it to ±0.8 on each axis and then splits it between the lens
    /// shifts of the two cameras.
    /// </summary>
    public Vector2 shift = Vector2.zero;
    /// <summary>
    /// Amount added to shift each frame while aiming, clamped to ±SlidingMax. It carries over from
    /// frame to frame, so the aim keeps drifting after the mouse stops.
    /// </summary>
    public Vector2 Pos_Axis = Vector2.zero;

    /// <summary>
    /// Collects every object that the bow, aim and arrow pool callbacks deliver, so that
    /// ChangeStateEvent can return them all together.
    /// </summary>
    private List<GameObject> mWeapons = new List<GameObject>();
    /// <summary>
    /// Local offset for the flash effect that is parented under the arrow.
    /// </summary>
    private Vector3 mEffectOffset = new Vector3(0, 0, -2.8f);

    public float WindPower, WindJD;
    public GameObject Ga_Finger;

    public GameObject mDrawBow;
    private string mArrowName;

    public Vector2 FinalAngles = Vector2.zero;

    public float AnimatorSpeed;
    private Vector3 Basic_NowArrow_Pos;

    private float ArrowToFinger;
    private float ArrowToFinger_0;
    public float AnimatorTime;
    /// <summary>
    /// Animator control flag. At 0 it watches normalized time, at 1 it plays backwards until the
    /// time drops below 0, and at -1 it plays forwards until the time rises above 0.
    /// </summary>
    public int Ani_X;

    public GameObject MagnifierMass;
    public Vector3 m_pos1;

    private bool mLoadObj;
    public Vector2 Cost0;
    public bool IsRawImgMagnifier;
    public Vector3 PosRawImgMagnifier;

    [Header("瞄准镜与弓平移相对位置修正系数")]
    public Vector2 AimCameraCorrectedValue;
    [Header("瞄准镜边缘位置修正系数")]
    public Vector2 RawImgMagnifierCorrectedValue;
    [Header("瞄准镜边缘超屏幕修正系数")]
    public Vector2 OutRawImgMagnifierCorrectedValue;
    [Header("瞄准镜转化世界修正系数X")]
    public Vector3 AimToWorldCorrectedValue_X;
    [Header("瞄准镜转化世界修正系数Y")]
    public Vector3 AimToWorldCorrectedValue_Y;
    [Header("当前使用的箭")]
    public Arrow NowArrow;

    private Dictionary<string, TransformData> Dic_TransformData = new Dictionary<string, TransformData>();

    private void Awake()
    {
        _inst = this;
    }

    /// <summary>
    /// The setter runs on every assignment, even one that repeats the current value. Stay asks for
    /// an arrow, and CreateArrow does nothing if one already exists. Any state other than Aim stops
    /// the LG3 sound, which starts on the way into Aim.
    /// </summary>
    public PlayerState CurPlayerState
    {
        get
        {
            return mPlayerState;
        }
        set
        {
            mPlayerState = value;
            if (mPlayerState == PlayerState.Stay)
                CreateArrow();
            if (mPlayerState != PlayerState.Aim)
                AudioManager._inst.StopAudio(AudioEnum.LG3);
        }
    }

    private void Start()
    {
        // The subscription is made in Start, so it happens once per component and not on each
        // OnEnable.
        GameMain.ChangeStateEvent += ChangeStateEvent;
    }

    /// <summary>
    /// The angle is taken in degrees, converted to radians and measured from +Y toward +X. Example:
    /// power 2 at 0° gives (0, 2), and at 90° gives about (2, 0). The Vector2 is stored in a
    /// Vector3, so z is 0.
    /// </summary>
    public void SetWind(float wind_power, float wind_jd)
    {
        WindPower = wind_power;
        WindJD = wind_jd;

        float jd = wind_jd * Mathf.PI / 180;
        float x = wind_power * Mathf.Sin(jd);
        float y = wind_power * Mathf.Cos(jd);

        WindVector = new Vector2(x, y);

        if (UIPVEFightPanel._inst)
            UIPVEFightPanel._inst.SetNewWind();
    }

    /// <summary>
    /// Looks up the prefab name from the saved bow index and adds the "pk" prefix. The pool loads
    /// it under mDrawBow, and SetBowCall then moves it to layer 10 and tracks it.
    /// </summary>
    public void SetBow()
    {
        string prefab_name = BowC.mBows[SaveManager._inst.playerData.NowChooseBow].prefabName;
        PoolManager.Instance.GetPrefab("pk" + prefab_name, mDrawBow, PrefabType.Item, SetBowCall);
    }

    /// <summary>
    /// NowArrow is set only when the pool calls NowArrowCall. Until that happens this check cannot
    /// stop a second request. The arrow is loaded under ArrowObj and then moved under the finger.
    /// </summary>
    void CreateArrow()
    {
        if (NowArrow != null)
            return;
        string prefab_name = ArrowC.mArrows[SaveManager._inst.playerData.NowChooseArrow].prefabName;
        mArrowName = "pk" + prefab_name;
        PoolManager.Instance.GetPrefab(mArrowName, ArrowObj, PrefabType.Item, NowArrowCall);
    }

    void SetBowCall(GameObject prefab, params object[] numStack)
    {
        prefab.gameObject.layer = 10;
        mWeapons.Add(prefab);
    }

    public void SetArrow()
    {
        CreateArrow();
    }

    void SetArrowCall(GameObject prefab)
    {
        prefab.gameObject.layer = 10;
        mWeapons.Add(prefab);
    }

    /// <summary>
    /// Loads the chosen aim prefab under mDrawBow the same way SetBow loads the bow.
    /// </summary>
    public void SetAim()
    {
        string prefab_name = AimC.mAimc[SaveManager._inst.playerData.NowChooseAim].prefabName;
        PoolManager.Instance.GetPrefab("pk" + prefab_name, mDrawBow, PrefabType.Item, SetAimCall);
    }

    void SetAimCall(GameObject prefab, params object[] numStack)
    {
        prefab.gameObject.layer = 10;
        mWeapons.Add(prefab);
    }

    /// <summary>
    /// On the Game state, every tracked weapon goes back to the pool and NowArrow is cleared, so
    /// the next switch to Stay loads a fresh arrow.
    /// </summary>
    void ChangeStateEvent(EGameStateType type)
    {
        if (type == EGameStateType.Game)
        {
            Debug.Log("return battle weapon");
            PoolManager.Instance.RetrunPrefabs(mWeapons);
            NowArrow = null;
        }
    }

    void OnEnable()
    {
        // Enters Stay first, which requests an arrow. It then resets the aim offsets and lens
        // shifts and leaves the animator on the first frame of "Take 001" with speed 0.
        CurPlayerState = PlayerState.Stay;
        shift = Vector2.zero;
        Pos_Axis = Vector2.zero;
        AimCamera.lensShift = Vector2.zero;
        // WorldCamera is taken from _GameManager on every enable, so the value assigned in the
        // inspector is replaced.
        WorldCamera = _GameManager._inst.MainCamera;
        WorldCamera.lensShift = Vector2.zero;
        Ga_Aim.transform.localPosition = new Vector3(0, 6.8f, 0);
        Ga_AimToWorld.transform.localEulerAngles = Vector3.zero;
        ShootAnimator.enabled = true;
        ShootAnimator.SetBool("BeginShoot", true);
        ShootAnimator.Play("Take 001");
        ShootAnimator.speed = 0;
    }

    void OnDisable()
    {
    }

    //瞄准功能完全复位
    public void AimReset(bool NewGame = false)
    {
        Pos_Axis = Vector2.zero;
        shift = Vector2.zero;
        AimCamera.lensShift = Vector2.zero;
        WorldCamera = _GameManager._inst.MainCamera;
        WorldCamera.lensShift = Vector2.zero;
        Ga_Aim.transform.localPosition = new Vector3(0, 6.8f, 0);
        Ga_AimToWorld.transform.localEulerAngles = Vector3.zero;
        if (NewGame)
        {
            Ga_Bow.transform.DOKill();
            Ga_Bow.transform.localPosition = new Vector3(0.45f, -0.66f, 4.138f);
        }
        WorldCamera.sensorSize = new Vector2(36, WorldCamera.sensorSize.y);

        // Maps bow Z from rest (4.138) to fully drawn (2.04) onto 0 to 1. Example: at rest the
        // value is 0 and focal length is 60; fully drawn it is 1 and focal length is 50.
        float BowFocalLengthValue = (4.138f - Ga_Bow.transform.localPosition.z) / (4.138f - 2.04f);
        AimCamera.focalLength = 60 - 10 * BowFocalLengthValue;
        // GetComponentInChildren checks the object itself first, so this may find AimCamera's own
        // Camera and set the same camera again.
        AimCamera.transform.GetComponentInChildren<Camera>().focalLength = 60 - 10 * BowFocalLengthValue;
    }

    void Update()
    {
        // Projects MagnifierMass into screen space through AimCamera, then back into the world
        // through WorldCamera at depth 200. This puts Cube where the scope's point appears in the
        // world view, and Ga_AimToWorld later looks at Cube.
        m_pos1 = AimCamera.WorldToScreenPoint(MagnifierMass.transform.position);
        Cube.transform.position = WorldCamera.ScreenToWorldPoint(new Vector3(m_pos1.x, m_pos1.y, 200));

        // When the stage has run out of arrows or time, the frame ends here. Animator bookkeeping,
        // zoom, input and aiming are all skipped, but the Cube projection above has already run.
        // Other stage types, and a null stage, skip this check.
        if (_GameManager._inst.NowStageData != null)
        {
            if (_GameManager._inst.NowStageData.StageType == StageType.普通模式_1 ||
                _GameManager._inst.NowStageData.StageType == StageType.动物模式_4 ||
                _GameManager._inst.NowStageData.StageType == StageType.蜂巢模式_6)
            {
                if (UIPVEFightPanel._inst && UIPVEFightPanel._inst.NowArrows <= 0)
                {
                    return;
                }
            }
            else if (_GameManager._inst.NowStageData.StageType == StageType.计时模式_3 ||
                     _GameManager._inst.NowStageData.StageType == StageType.人质模式_5)
            {
                if (UIPVEFightPanel._inst && UIPVEFightPanel._inst.GameTime <= 0)
                {
                    return;
                }
            }
        }

        AnimatorStateInfo info_0 = ShootAnimator.GetCurrentAnimatorStateInfo(0);
        AnimatorTime = info_0.normalizedTime;

        // Once the clip passes 90% while the animator is running, the animator is disabled to hold
        // the pose. If the player is drawing, the bow tweens start here.
        if (Ani_X == 0)
        {
            if (AnimatorTime >= 0.9f)
            {
                if (ShootAnimator.enabled == true)
                {
                    Ani_X = 1;
                    ArrowToFinger = 0;
                    ShootAnimator.enabled = false;

                    if (CurPlayerState == PlayerState.DrawBow)
                    {
                        Ga_Bow.transform.DOKill();
                        Ga_Bow.transform.localScale = Vector3.one;
                        // Draw time scales with 3 minus draw speed: at speed 1 it is twice
                        // OpenBowTime and at speed 2 it equals OpenBowTime. This first Z tween runs
                        // alongside the DOLocalMove that follows on the same transform, which writes
                        // the position last each frame; it only fires its OnComplete at 70% of the draw.
                        Ga_Bow.transform.DOLocalMoveZ(1.001f, ConfigureManager._inst.OpenBowTime * 0.7f * (3 - DataManager._inst.GetDrawSpeed()))
                        .SetEase(Ease.Linear).OnComplete(() =>
                        {
                            AudioManager._inst.CreateAudio(AudioEnum.拉弓音效2, false);
                            // The flash is parented under the arrow's mArrowObj, and
                            // ArrowEffectCall then moves it to mEffectOffset.
                            PoolManager.Instance.GetPrefab("pkEffect_Flash", NowArrow.mArrowObj, PrefabType.Effect, ArrowEffectCall);
                        });

                        Debug.Log("基础开弓时间比例：" + 2);
                        Debug.Log("装备的开弓时间比例：" + (3 - DataManager._inst.GetDrawSpeed()));
                        Debug.Log("装备后的开弓时间：" + (ConfigureManager._inst.OpenBowTime * (3 - DataManager._inst.GetDrawSpeed())));
                        // The full draw takes OpenBowTime × (3 − draw speed) and moves the bow to
                        // the drawn pose at z 2.04. Example: OpenBowTime 1 and draw speed 1.5 give
                        // 1.5 s. A release calls DOKill on the bow, which drops this tween without
                        // running its OnComplete, so an early release never reaches Aim.
                        Ga_Bow.transform.DOLocalMove(new Vector3(0.3525f, -0.48f, 2.04f), ConfigureManager._inst.OpenBowTime * (3 - DataManager._inst.GetDrawSpeed()))
                        .SetEase(Ease.Linear).SetDelay(0).OnComplete(() =>
                        {
                            // An empty object whose 0.05 s scale tween works as a short timer. It
                            // is destroyed inside its own OnComplete, before the arrow moves to
                            // the bow and the state switches to Aim.
                            GameObject ga_Wait = new GameObject(string.Empty);
                            ga_Wait.transform.localScale = Vector3.zero;
                            ga_Wait.transform.DOScaleX(1, 0.05f).OnComplete(() =>
                            {
                                Destroy(ga_Wait);
                                NowArrow.transform.SetParent(Ga_Bow.transform);
                                Debug.Log("  NowArrow.transform:" + NowArrow.transform.localPosition);
                                CurPlayerState = PlayerState.Aim;
                                AudioManager._inst.CreateAudio(AudioEnum.LG3, false);
                                Singleton<VibratorManager>.Instance.Vibrator(50);
                            });
                        });
                    }
                }
            }
            else if (AnimatorTime < 0)
            {
                ShootAnimator.enabled = false;
                Ani_X = -1;
            }
        }
        else if (Ani_X == 1)
        {
            ShootAnimator.enabled = true;
            ShootAnimator.SetFloat("SingSpeed", -1);
            if (AnimatorTime < 0)
            {
                ShootAnimator.enabled = false;
                Ani_X = 0;
            }
        }
        else if (Ani_X == -1)
        {
            ShootAnimator.enabled = true;
            ShootAnimator.SetFloat("SingSpeed", 1);
            if (AnimatorTime > 0)
            {
                ShootAnimator.enabled = false;
                Ani_X = 0;
            }
        }

        // Debug key that replays the clip from the start at double speed.
        if (Input.GetKeyDown(KeyCode.F2))
        {
            ShootAnimator.enabled = true;
            ShootAnimator.Play("Take 001");
            ShootAnimator.speed = 2;
            ShootAnimator.SetFloat("SingSpeed", 1);
        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
        }
        if (ShootAnimator)
        {
            AnimatorSpeed = ShootAnimator.speed;
        }

        // While the UI is in edit mode, the frame stops before zoom, input and aiming.
        if (UIManager._inst.IsEdit)
            return;

        // Shrinks the sensor width linearly as the bow comes back, which narrows WorldCamera's
        // view. Example: a magnifier distance of 18 with the bow halfway (z 3.089, ratio 0.5)
        // gives a width of 27. The ratio is not clamped if the bow goes past either end.
        float sensorWidth = (36) - ((4.138f - Ga_Bow.transform.localPosition.z) / (4.138f - 2.04f))
            * (36 - DataManager._inst.GetMagnifierDistance());
        WorldCamera.sensorSize = new Vector2(sensorWidth, WorldCamera.sensorSize.y);

        // In Stay, the bow is pinned to its rest pose and the width goes back to 36, overriding
        // the value just computed.
        if (CurPlayerState == PlayerState.Stay)
        {
            Ga_Bow.transform.localPosition = new Vector3(0.45f, -0.66f, 4.138f);
            WorldCamera.sensorSize = new Vector2(36, WorldCamera.sensorSize.y);
        }

        float BowFocalLengthValue = (4.138f - Ga_Bow.transform.localPosition.z) / (4.138f - 2.04f);
        AimCamera.focalLength = 60 - 10 * BowFocalLengthValue;
        AimCamera.transform.GetComponentInChildren<Camera>().focalLength = 60 - 10 * BowFocalLengthValue;

        if (CurPlayerState == PlayerState.Stay)
        {
            // Uses held rather than pressed, but the state changes at once, so this branch runs
            // only once per press. The animator then plays forwards at HandBowTime × draw speed.
            if (Input.GetMouseButton(0))
            {
                AudioManager._inst.CreateAudio(AudioEnum.拉弓音效1, false);
                CurPlayerState = PlayerState.DrawBow;
                ShootAnimator.enabled = true;
                ShootAnimator.speed = ConfigureManager._inst.HandBowTime * DataManager._inst.GetDrawSpeed();
                ShootAnimator.Play("Take 001");
                ShootAnimator.SetFloat("SingSpeed", 1);
            }
        }
        else if (CurPlayerState == PlayerState.DrawBow)
        {
            if (ArrowToFinger != 0)
                NowArrow.transform.position = new Vector3(NowArrow.transform.position.x, NowArrow.transform.position.y, Ga_Finger.transform.position.z + ArrowToFinger);

            // Releasing before the draw finishes cancels it. The animator plays backwards at
            // HandBowTime, and DOKill stops the draw tweens so their Aim callback never fires. The
            // bow then returns to rest in half of OpenBowTime, and only after that does the state
            // go back to Stay.
            if (Input.GetMouseButtonUp(0))
            {
                ArrowToFinger = ArrowToFinger_0;
                ShootAnimator.enabled = true;
                ShootAnimator.speed = ConfigureManager._inst.HandBowTime;
                ShootAnimator.Play("Take 001");
                ShootAnimator.SetFloat("SingSpeed", -1);
                Debug.Log("  ShootAnimator.speed:" + ShootAnimator.speed);
                Ga_Bow.transform.DOKill();
                Ga_Bow.transform.DOLocalMove(new Vector3(0.45f, -0.66f, 4.138f), ConfigureManager._inst.OpenBowTime * 0.5f)
                .SetEase(Ease.Linear).OnComplete(() =>
                {
                    CurPlayerState = PlayerState.Stay;
                });
            }
        }
        else if (CurPlayerState == PlayerState.Aim)
        {
            // Mouse motion is scaled by BowMoveSpeed and deltaTime and added to Pos_Axis, and each
            // axis is clamped to ±SlidingMax. Example: with SlidingMax 0.001, shift moves by at
            // most 0.001 per frame on each axis.
            Pos_Axis += ConfigureManager._inst.BowMoveSpeed * Time.deltaTime * new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
            Pos_Axis = new Vector2(Mathf.Max(-SlidingMax, Mathf.Min(SlidingMax, Pos_Axis.x)), Mathf.Max(-SlidingMax, Mathf.Min(SlidingMax, Pos_Axis.y)));

            if (UIManager._inst.GM_NoBowInertia)
            {
                // With this flag, Pos_Axis becomes this frame's input × 0.01 only, with no
                // carry-over and no SlidingMax clamp.
                Pos_Axis = 0.01f * new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
            }

            // Within ±BiLi, only the scope camera moves, taking the negative of shift. Beyond
            // that, AimCamera stays at ∓BiLi and WorldCamera takes the excess. Example: shift.x
            // 0.5 gives World 0.2 and Aim −0.3, and shift.x −0.1 gives World 0 and Aim 0.1.
            float BiLi = 0.3f;

            Vector2 SlidingMax1 = new Vector2(0.8f, 0.8f);
            shift = new Vector2(Mathf.Max(-SlidingMax1.x, Mathf.Min(SlidingMax1.x, Pos_Axis.x + shift.x)), Mathf.Max(-SlidingMax1.y, Mathf.Min(SlidingMax1.y, Pos_Axis.y + shift.y)));

            if (shift.x < -BiLi)
            {
                WorldCamera.lensShift = new Vector2(shift.x + BiLi, WorldCamera.lensShift.y);
                AimCamera.lensShift = new Vector2(-1 * (-BiLi), AimCamera.lensShift.y);
            }
            else if (shift.x > BiLi)
            {
                WorldCamera.lensShift = new Vector2(shift.x - BiLi, WorldCamera.lensShift.y);
                AimCamera.lensShift = new Vector2(-1 * BiLi, AimCamera.lensShift.y);
            }
            else
            {
                WorldCamera.lensShift = new Vector2(0, WorldCamera.lensShift.y);
                AimCamera.lensShift = new Vector2(-1 * shift.x, AimCamera.lensShift.y);
            }

            // The same split, applied to the vertical axis.
            if (shift.y < -BiLi)
            {
                WorldCamera.lensShift = new Vector2(WorldCamera.lensShift.x, shift.y + BiLi);
                AimCamera.lensShift = new Vector2(AimCamera.lensShift.x, -1 * (-BiLi));
            }
            else if (shift.y > BiLi)
            {
                WorldCamera.lensShift = new Vector2(WorldCamera.lensShift.x, shift.y - BiLi);
                AimCamera.lensShift = new Vector2(AimCamera.lensShift.x, -1 * BiLi);
            }
            else
            {
                WorldCamera.lensShift = new Vector2(WorldCamera.lensShift.x, 0);
                AimCamera.lensShift = new Vector2(AimCamera.lensShift.x, -1 * shift.y);
            }

            // Releasing in Aim fires the arrow. WaitForEnd stops LG3 through the setter.
            // ArrowShoot must run before NowArrow is cleared, because it moves that arrow. The
            // animator plays backwards at 0.35 / OpenBowTime, so OpenBowTime 0.7 gives speed 0.5.
            // AimReset(false) clears the offsets and leaves the bow where it is.
            if (Input.GetMouseButtonUp(0))
            {
                CurPlayerState = PlayerState.WaitForEnd;
                Singleton<VibratorManager>.Instance.Vibrator(50);

                ArrowShoot();
                ShootAnimator.enabled = true;
                ShootAnimator.speed = 1 / (ConfigureManager._inst.OpenBowTime / 0.35f);
                ShootAnimator.Play("Take 001");
                ShootAnimator.SetFloat("SingSpeed", -1);
                NowArrow = null;
                mLoadObj = false;
                AimReset(false);
            }
        }
        // Turns the aim reference toward Cube, the world point under the scope, every frame that
        // gets this far.
        Ga_AimToWorld.transform.LookAt(Cube.transform);
        // Debug key that forces Stay, which also requests an arrow if none is held.
        if (Input.GetKeyDown(KeyCode.F4))
        {
            CurPlayerState = PlayerState.Stay;
        }
    }

    void ArrowEffectCall(GameObject prefab, params object[] numStack)
    {
        prefab.transform.localPosition = mEffectOffset;
    }

    /// <summary>
    /// Pool callback for the arrow. It stores the arrow as NowArrow, sets it up for battle, tracks
    /// it, marks it as the player's, places it on the finger at the local origin and moves it to
    /// layer 10.
    /// </summary>
    void NowArrowCall(GameObject prefab, params object[] numStack)
    {
        NowArrow = prefab.GetComponent<Arrow>();
        NowArrow.Init(Arrow.UseType.Battle);
        mWeapons.Add(prefab);
        NowArrow.IsPlayer = true;
        NowArrow.transform.SetParent(Ga_Finger.transform);
        NowArrow.transform.localPosition = Vector3.zero;
        NowArrow.ChangeArrowLayer(10);
    }

    /// <summary>
    /// Evaluates a fixed quadratic of WorldCamera's sensor width. Example: width 36 gives about
    /// 0.136 + 0.786 + 0.078 ≈ 1.0.
    /// </summary>
    float GetCostX()
    {
        float a = WorldCamera.sensorSize.x;

        float A_0 = 0.000104938f;
        float B_0 = 0.02183335f;
        float C_0 = 0.07799982f;

        return A_0 * a * a + B_0 * a + C_0;
    }

    /// <summary>
    /// Picks a coefficient set by the sign of shift.x, scales shift by 10000, truncates it toward
    /// zero to an int and evaluates the quadratic. Example: shift.x 0.5 becomes 5000.
    /// </summary>
    float GetX()
    {
        Vector3 abc = Vector3.zero;
        if (shift.x < 0)
        {
            abc = new Vector3(3.822233E-08f, 0.003533386f, -0.01766789f);
        }
        else
        {
            abc = new Vector3(-3.822233E-08f, 0.003534151f, -0.0176698f);
        }
        return XInYOut(abc, (int)(shift.x * 10000));
    }

    /// <summary>
    /// Blends two quadratics of shift.y by |a|. From 0 to 11.36 the weights run from the first
    /// curve to the second, and from 11.36 to 22 from the second to the third. Both branches use
    /// the second curve at 11.36, so the result is continuous there. Outside 0 to 22 the result is
    /// 0. Example: a 5.68 weights the first two curves equally.
    /// </summary>
    float GetY(float a = 0)
    {
        a = Mathf.Abs(a);

        float x_0 = 0;
        if (a >= 0 && a <= 11.36f)
        {
            //屏幕上缘
            float Size_1 = (11.36f - a) / 11.36f;

            //屏幕下沿
            float Size_2 = 1 - Size_1;

            Vector3 abc_1 = new Vector3(-8.859281E-09f, 0.00232656f, -0.07793401f);
            float x_1 = XInYOut(abc_1, (int)(shift.y * 10000));


            Vector3 abc_2 = new Vector3(-1.080191E-08f, 0.002288552f, -0.01440059f);
            float x_2 = XInYOut(abc_2, (int)(shift.y * 10000));

            x_0 = x_1 * Size_1 + x_2 * Size_2;
        }
        else if (a >= 11.36f && a <= 22f)
        {
            float Size_1 = (22f - a) / (22f - 11.36f);
            float Size_2 = 1 - Size_1;

            Vector3 abc_1 = new Vector3(-1.080191E-08f, 0.002288552f, -0.01440059f);
            float x_1 = XInYOut(abc_1, (int)(shift.y * 10000));

            Vector3 abc_2 = new Vector3(-9.678724E-09f, 0.002156756f, 0.1137452f);
            float x_2 = XInYOut(abc_2, (int)(shift.y * 10000));

            x_0 = x_1 * Size_1 + x_2 * Size_2;
        }
        return x_0;
    }

    //放箭
    public void ArrowShoot()
    {
        _GameManager._inst.SetTargetListPause();
        CameraDepth = 11;
        NowArrow.transform.SetParent(Ga_ArrowBorn.transform);
        NowArrow.transform.localEulerAngles = new Vector3(-90, 0, 0);
        NowArrow.transform.localPosition = Vector3.zero;

        NowArrow.transform.SetParent(null);
        NowArrow.transform.localScale = Vector3.one;
        NowArrow.ShootBegin();
    }

    private int CameraDepth;

    /// <summary>
    /// Returns abc.x·x² + abc.y·x + abc.z, so the vector's components are the quadratic's A, B and
    /// C.
    /// </summary>
    public float XInYOut(Vector3 abc, float x)
    {
        float y = abc.x * x * x + abc.y * x + abc.z;
        return y;
    }
}

/// <summary>
/// Plain holder for a position, a rotation and a scale.
/// </summary>
public class TransformData
{
    public Vector3 pos;
    public Vector3 rot;
    public Vector3 sca;
}
