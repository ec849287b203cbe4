/*
 * Flies an arrow in battle mode, turns what it hits into a score, reports that score to the fight
 * panels and runs the arrow's own camera. Init clears the per-shot state and ShootBegin launches
 * the arrow. Update then moves it each frame. OnCollisionEnter records each struck object, finds
 * its TargetPrefab and picks CheckTarget, CheckAnimal or CheckHoStage to score it. All three paths
 * finish in ShootEnd, which adds up AllScore, reports it and tears the camera down. Short DOTween
 * tweens act as timers between these steps, and the ForceStop, pause and CameraFollow flags link
 * collision handling to Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Arrow : MonoBehaviour {

    public enum UseType
    {
        Non,
        Game,
        Battle,
    }

    /// <summary>
    /// Set only by Init. Update does nothing unless this is Battle, so an arrow that was never
    /// initialised for battle stays still.
    /// </summary>
    private UseType mCurUseType;

    /// <summary>
    /// ShootBegin sets Shoot and ShootEnd sets Finish. Collisions are handled only while the state
    /// is Shoot.
    /// </summary>
    public ArrowState arrowState;

    /// <summary>
    /// ShootBegin creates this only for player arrows, and the tween callbacks in ShootEnd destroy
    /// it.
    /// </summary>
    public Camera ArrowCamera;

    [Header("是否由玩家射出")]
    public bool IsPlayer;

    /// <summary>
    /// Every object struck during the current shot, each listed once. The scoring methods rescan it
    /// to find the best-numbered collider.
    /// </summary>
    public List<GameObject> CollisionGaList = new List<GameObject>();

    /// <summary>
    /// Non-ring targets struck during this shot, collected by CheckTarget.
    /// </summary>
    public List<GameObject> TargetPrefabList = new List<GameObject>();               //靶子数组
    /// <summary>
    /// Targets whose Score has already gone into AllScore, so each target counts once until the
    /// next Init.
    /// </summary>
    public List<GameObject> UsedTargetPrefabList = new List<GameObject>();           //已算分的靶子数组

    public GameObject Tail;

    /// <summary>
    /// Units per second along local -Y. ShootBegin sets it to 100 times the bow power, so a power
    /// of 1.5 gives 150.
    /// </summary>
    public float ShootSpeed;
    public float WindResistance;

    public GameObject mArrowObj;

    public void ChangeArrowLayer(int layer)
    {
        mArrowObj.layer = layer;
    }


    private void Awake()
    {
        // Needs a child named "Arrow". Find returns null without one, and reading gameObject then
        // throws.
        mArrowObj = transform.Find("Arrow").gameObject;
    }

    /// <summary>
    /// Run before each shot, pooled arrows included. The scores add up across calls and the lists
    /// would otherwise keep hits from the last shot. The object goes to layer 10 here, and ShootEnd
    /// moves it back to layer 0.
    /// </summary>
    public void Init(UseType useType)
    {
        mCurUseType = useType;
        ScoringRing = false;
        CameraFollow = false;
        ForceStop = false;
        MBTarget = null;
        AllScore = 0;
        ScoringRingScore = 0;
        AnimalScore = 0;
        ShootToHoStage = 0;
        CollisionGaList.Clear();
        TargetPrefabList.Clear();
        UsedTargetPrefabList.Clear();
        _GameManager._inst.SetLayer(this.gameObject, 10);
    }
    /// <summary>
    /// While paused, Update still points the camera and enables renderers but skips all movement.
    /// </summary>
    public void SetPause(bool _pause)
    {
        pause = _pause;
    }
    private bool pause;
    private bool CameraFollow;
    private bool ForceStop;

    /// <summary>
    /// Reset by Init. CheckTarget and CheckHoStage add target Score values straight into it, and
    /// ShootEnd adds the ring and animal scores.
    /// </summary>
    public int AllScore;
    void Update()
    {
        if (mCurUseType == UseType.Battle)
        {
            if (ArrowCamera != null)
            {
                // The camera faces the arrow every frame, even before CameraFollow turns on.
                ArrowCamera.transform.LookAt(transform.position);

                if (CameraFollow)
                {
                    // The camera ShootBegin creates has no parent, so its local position is its
                    // world position. MoveTowards caps it at 50 units per second, which makes it
                    // trail the arrow toward the configured flying offset.
                    ArrowCamera.transform.transform.localPosition = Vector3.MoveTowards(ArrowCamera.transform.transform.localPosition, transform.position + ConfigureManager._inst.ArrowCameraPos_Fly, 50 * Time.deltaTime);
                }

            }
            // Every child MeshRenderer is turned back on each frame in battle, which undoes any
            // hiding done elsewhere.
            Transform[] ts = GetComponentsInChildren<Transform>();

            for (int i = 0; i < ts.Length; i++)
            {
                if (ts[i].gameObject.GetComponent<MeshRenderer>())
                {
                    ts[i].gameObject.GetComponent<MeshRenderer>().enabled = true;
                }
            }
            // ForceStop is checked before pause and the state. A hit arrow therefore freezes at
            // once while its state is still Shoot and scoring waits on the tail tween.
            if (ForceStop)
            {
                Tail.gameObject.SetActive(false);
                return;
            }
            else if (pause)
            {
                return;
            }
            else if (arrowState == ArrowState.Shoot)
            {
                Tail.gameObject.SetActive(true);
                if (IsPlayer)
                {
                    // Local -Y is the flight direction for both player and non-player arrows.
                    transform.Translate(0, -ShootSpeed * Time.deltaTime, 0);
                    // Wind drift per second: for example WindVector.x 10, WindInfluence 2 and wind
                    // cost 0.5 give 10 * 0.05 * 2 * 0.5 = 0.5 units along local X. Wind Y drives
                    // local Z.
                    var windX = ((Player._inst.WindVector.x * 0.05f) * ConfigureManager._inst.WindInfluence);
                    var windY = ((Player._inst.WindVector.y * 0.05f) * ConfigureManager._inst.WindInfluence);
                    windX *= DataManager._inst.GetWindCost();
                    windY *= DataManager._inst.GetWindCost();
                    // This flag removes the drift after it has been computed.
                    if (UIManager._inst.GM_NoWind)
                    {
                        windX = 0;
                        windY = 0;
                    }
                    transform.Translate(windX * Time.deltaTime, 0, windY * Time.deltaTime);   
                }
                else
                {
                    transform.Translate(0, -ShootSpeed * Time.deltaTime, 0);
                    // Non-player arrows have their rotation forced to (-90, 0, 0) every frame, so
                    // their path does not depend on how they were spawned.
                    transform.localEulerAngles = new Vector3(-90, 0, 0);
                }
            }
            else
            {
                Tail.gameObject.SetActive(false);
            }
        }
    }
    private TargetPrefab MBTarget;

    /// <summary>
    /// Hides the main and aim cameras and sets the speed from bow power. For player arrows it also
    /// builds a separate camera at the configured start pose.
    /// </summary>
    public void ShootBegin()
    {
        _GameManager._inst.MainCamera.gameObject.SetActive(false);
        _GameManager._inst.AimCamera.gameObject.SetActive(false);
        AudioManager._inst.CreateAudio(AudioEnum.射箭音效1);
        Debug.Log("ShootBegin");

        ShootSpeed = 100 * DataManager._inst.GetBowPower();
        
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^");
        Debug.Log("箭基础速度：100");
        Debug.Log("装备加成比例：" + DataManager._inst.GetBowPower());
        Debug.Log("装备加成后箭速度：" + ShootSpeed);

        arrowState = ArrowState.Shoot;
        ForceStop = false;
        CameraFollow = false;

        if (IsPlayer)
        {
            GameObject Ga_Camera = new GameObject("ArrowCamera");
            ArrowCamera = Ga_Camera.AddComponent<Camera>();
            ArrowCamera.fieldOfView = 60;
            ArrowCamera.depth = 10;
            ArrowCamera.cullingMask = 4236801;
            ArrowCamera.farClipPlane = 6000;
            ArrowCamera.transform.SetAsLastSibling();
            ArrowCamera.transform.localPosition = ConfigureManager._inst.ArrowCameraPos_Begin;
            ArrowCamera.transform.localEulerAngles = ConfigureManager._inst.ArrowCameraRot_Begin;
            ArrowCamera.transform.DOKill();
            GameObject Ga_Wait = new GameObject("wait");
            // The "wait" object exists only for this 0.05 s move tween. Its callback destroys it
            // and enables CameraFollow, so the camera holds its start pose briefly before chasing
            // the arrow.
            Ga_Wait.transform.DOLocalMoveX(Ga_Wait.transform.localPosition.x + 10f, 0.05f).SetEase(Ease.Linear).OnComplete(delegate {
                Destroy(Ga_Wait);
                CameraFollow = true;
            });
        }
    }
    /// <summary>
    /// True once CheckTarget sees a hit on a ring target. ShootEnd then plays the ring sound and
    /// picks the camera path.
    /// </summary>
    private bool ScoringRing;
    private bool FragileCargo;
    /// <summary>
    /// Highest ring number parsed from the names of the hit colliders.
    /// </summary>
    private int ScoringRingScore;
    private int AnimalScore;
    /// <summary>
    /// 0 means neither name was hit, 1 means an object named "Cateran" was hit and 2 means one
    /// named "Hostage" was hit. Hostage is checked first, so it wins when both were hit.
    /// </summary>
    private int ShootToHoStage;
    /// <summary>
    /// Only layers 9 and 15 are handled, and only while in Shoot. Objects named "Air" or "Plane"
    /// end the shot without scoring.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.layer == 9 || collision.gameObject.layer == 15)
        {
            if (arrowState == ArrowState.Shoot)
            {
                if (collision.gameObject.name.Equals("Air") || collision.gameObject.name.Equals("Plane"))
                {
                    ShootEnd();
                }
                else
                {
                    // Gets the nearest TargetPrefab among the first seven ancestors of the struck
                    // object.
                    TargetPrefab targetPrefab = GetTargetPrefabByCollisionGa(collision.gameObject);

                    UIManager._inst.Flash(this);

                    // A target already marked Shooted stops handling here: nothing is recorded,
                    // the arrow does not stick and it keeps flying.
                    if (targetPrefab.Shooted)
                    {
                        return;
                    }

                    if (!CollisionGaList.Contains(collision.gameObject))
                    {
                        CollisionGaList.Add(collision.gameObject);
                    }
                    // Ring and animal hits freeze the arrow. The 0.1 s DOScaleZ tween on the tail
                    // works as a delay, and scoring runs in its callback. MBTarget is kept for the
                    // fragile-ring branch of ShootEnd.
                    if (targetPrefab.ScoringRing)
                    {
                        MBTarget = targetPrefab;
                        FragileCargo = targetPrefab.FragileCargo;
                        ForceStop = true;
                        Tail.transform.DOScaleZ(1.1f, 0.1f).OnComplete(delegate { CheckTarget(); });
                    }
                    else if (targetPrefab.Animal)
                    {
                        ForceStop = true;
                        Tail.transform.DOScaleZ(1.1f, 0.1f).OnComplete(delegate { CheckAnimal(targetPrefab); });
                    }
                    else
                    {
                        // Other targets are scored at once and ForceStop is not set.
                        CheckTarget();
                    }
                    ContactPoint contact = collision.contacts[0];
                    //设置法线方向
                    Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
                    //发生碰撞的位置
                    Vector3 position = contact.point;
                    // An empty "Hit" marker sits at the first contact point under the struck
                    // collider, so the effect follows a moving target. The arrow itself becomes a
                    // child of the target root so that it sticks.
                    GameObject hit = new GameObject("Hit");
                    hit.transform.position = position;
                    hit.transform.SetParent(collision.transform);
                    hit.transform.localScale = Vector3.one;
                    transform.SetParent(targetPrefab.transform);

                    PoolManager.Instance.GetPrefab("pkEffect_Boom", hit, PrefabType.Effect, BoomEffectCall);
                }
            }
        }
        
    }

    /// <summary>
    /// Adds LParticleAutoReturn only when missing, so a reused pooled effect does not collect
    /// duplicate components.
    /// </summary>
    void BoomEffectCall(GameObject prefab, params object[] numStack)
    {
        if(prefab.GetComponent<LParticleAutoReturn>() == null)
        {
            prefab.AddComponent<LParticleAutoReturn>();
        }
    }

    /// <summary>
    /// With camera true, the camera moves to its end pose and is destroyed after 2 s while the
    /// arrow stays. With camera false, the camera is destroyed after 0.5 s and the arrow goes back
    /// to the pool in that same callback, so an arrow with no camera is not returned here.
    /// </summary>
    void ShootEnd(bool camera = false)
    {
        // Several paths, such as the per-target loop in CheckTarget, can call this more than once.
        // Only the first call runs.
        if (arrowState == ArrowState.Finish)
        {
            return;
        }
        arrowState = ArrowState.Finish;
        Tail.gameObject.SetActive(false);
        if (ScoringRing)
        {
            // Ring scores 0 to 9 pick matching hit sounds and a 50 ms vibration. A score of 10 or
            // more, or a negative one, takes the default: the tenth sound and 250 ms.
            switch (ScoringRingScore)
            {
                case 0:
                    AudioManager._inst.CreateAudio(AudioEnum.中靶音效1);
                    VibratorManager.Instance.Vibrator(50);
                    break;
                case 1:
                    AudioManager._inst.CreateAudio(AudioEnum.中靶音效1);
                    VibratorManager.Instance.Vibrator(50);
                    break;
                case 2:
                    AudioManager._inst.CreateAudio(AudioEnum.中靶音效2);
                    VibratorManager.Instance.Vibrator(50);
                    break;
                case 3:
                    AudioManager._inst.CreateAudio(AudioEnum.中靶音效3);
                    VibratorManager.Instance.Vibrator(50);
                    break;
                case 4:
                    AudioManager._inst.CreateAudio(AudioEnum.中靶音效4);
                    VibratorManager.Instance.Vibrator(50);
                    break;
                case 5:
                    AudioManager._inst.CreateAudio(AudioEnum.中靶音效5);
                    VibratorManager.Instance.Vibrator(50);
                    break;
                case 6:
                    AudioManager._inst.CreateAudio(AudioEnum.中靶音效6);
                    VibratorManager.Instance.Vibrator(50);
                    break;
                case 7:
                    AudioManager._inst.CreateAudio(AudioEnum.中靶音效7);
                    VibratorManager.Instance.Vibrator(50);
                    break;
                case 8:
                    AudioManager._inst.CreateAudio(AudioEnum.中靶音效8);
                    VibratorManager.Instance.Vibrator(50);
                    break;
                case 9:
                    AudioManager._inst.CreateAudio(AudioEnum.中靶音效9);
                    VibratorManager.Instance.Vibrator(50);
                    break;
                case 10:
                    AudioManager._inst.CreateAudio(AudioEnum.中靶音效10);
                    VibratorManager.Instance.Vibrator(250);
                    break;
                default:
                    AudioManager._inst.CreateAudio(AudioEnum.中靶音效10);
                    VibratorManager.Instance.Vibrator(250);
                    break;
            }
        }
        // Ring and animal scores are added only here, while target Score values were added
        // earlier. For example, AllScore 0 with a ring score of 8 and an animal score of 0 gives
        // 8.
        AllScore = AllScore + ScoringRingScore + AnimalScore;
        _GameManager._inst.SetLayer(this.gameObject, 0);

        // Player arrows report as player 1 in PVP, or to the PVE panel, with an extra localized
        // line when a hostage was hit. Other arrows report as player 2.
        if (IsPlayer)
        {
            if (_GameManager._inst.gameType == GameType.PVP && UIPVPFightPanel._inst)
            {
                UIPVPFightPanel._inst.GetScoreByPlayer1(AllScore);
            }
            if (_GameManager._inst.gameType == GameType.PVE && UIPVEFightPanel._inst)
            {
                if (ShootToHoStage == 2)
                {
                    UIPVEFightPanel._inst.GetScore(AllScore, StrUtil.GetText("OH MY GOD YOU KILLED BENNY"));
                }
                else
                {
                    UIPVEFightPanel._inst.GetScore(AllScore, string.Empty);
                }
            }
        }
        else
        {
            if (UIPVPFightPanel._inst)
            {
                UIPVPFightPanel._inst.GetScoreByPlayer2(AllScore);
            }
        }
        // Stops the chase in Update, but LookAt keeps running while the camera exists.
        CameraFollow = false;
        if (camera)
        {
            if(ArrowCamera != null)
            {
                // In each branch the camera moves to the end offset in 0.5 s, then a DOScaleZ
                // tween times its removal. That callback returns a waiting player to Stay and
                // restarts the target list.
                if (AnimalScore > 0)
                {
                    ArrowCamera.transform.DOKill();
                    ArrowCamera.transform.DOLocalMove(transform.position + ConfigureManager._inst.ArrowCameraPos_End, 0.5f).SetEase(Ease.OutSine);
                    ArrowCamera.transform.DOScaleZ(2f, 2f).OnComplete(delegate {
                        if (IsPlayer && Player._inst.CurPlayerState == PlayerState.WaitForEnd) Player._inst.CurPlayerState = PlayerState.Stay;
                        Destroy(ArrowCamera.gameObject);
                        _GameManager._inst.SetTargetListPlay();
                    });
                }
                else if (ScoringRing && FragileCargo)
                {
                    // MBTarget is set only by ring hits in OnCollisionEnter, which is what makes
                    // this branch reachable.
                    MBTarget.ScoringRingToDead();
                    ArrowCamera.transform.DOKill();
                    ArrowCamera.transform.DOLocalMove(transform.position + ConfigureManager._inst.ArrowCameraPos_End, 0.5f).SetEase(Ease.OutSine);
                    ArrowCamera.transform.DOScaleZ(1.1f, 2f).SetDelay(0).OnComplete(delegate
                    {
                        if (IsPlayer && Player._inst.CurPlayerState == PlayerState.WaitForEnd) Player._inst.CurPlayerState = PlayerState.Stay;
                        Destroy(ArrowCamera.gameObject);
                        _GameManager._inst.SetTargetListPlay();
                    });
                }
                else
                {
                    ArrowCamera.transform.DOKill();
                    ArrowCamera.transform.DOLocalMove(transform.position + ConfigureManager._inst.ArrowCameraPos_End, 0.5f).SetEase(Ease.OutSine);
                    ArrowCamera.transform.DOScaleZ(2f, 2f).SetDelay(0f).OnComplete(delegate
                    {
                        if (IsPlayer && Player._inst.CurPlayerState == PlayerState.WaitForEnd) Player._inst.CurPlayerState = PlayerState.Stay;
                        Destroy(ArrowCamera.gameObject);
                        _GameManager._inst.SetTargetListPlay();
                    });
                }
            }
            
        }
        else
        {
            if (ArrowCamera != null) ArrowCamera.transform.DOScaleZ(2, 0.5f).OnComplete(delegate {
                if (IsPlayer && Player._inst.CurPlayerState == PlayerState.WaitForEnd) Player._inst.CurPlayerState = PlayerState.Stay;
                Destroy(ArrowCamera.gameObject);
                _GameManager._inst.SetTargetListPlay();
                PoolManager.Instance.RetrunPrefab(gameObject);
            });
        }
    }
    /// <summary>
    /// Keeps recorded colliders whose grandparent or great-grandparent is this animal's root and
    /// parses each one's parent name as an integer, keeping the highest. For example, parents named
    /// "2" and "5" give 5, and a non-numeric name makes int.Parse throw. A positive score kills the
    /// animal, and the shot always ends with the camera path.
    /// </summary>
    void CheckAnimal(TargetPrefab targetPrefab)
    {
        int newAnimalScore = 0;
        for (int i = 0; i < CollisionGaList.Count; i++)
        {
            if (CollisionGaList[i].transform.parent.parent.parent.gameObject != null && CollisionGaList[i].transform.parent.parent.parent.gameObject == targetPrefab.gameObject)
            {
                int score = int.Parse(CollisionGaList[i].transform.parent.name);
                if (newAnimalScore < score)
                {
                    newAnimalScore = score;
                }
            }
            if (CollisionGaList[i].transform.parent.parent.gameObject != null && CollisionGaList[i].transform.parent.parent.gameObject == targetPrefab.gameObject)
            {
                int score = int.Parse(CollisionGaList[i].transform.parent.name);
                if (newAnimalScore < score)
                {
                    newAnimalScore = score;
                }
            }
        }
        AnimalScore = newAnimalScore;
        if (AnimalScore > 0)
        {
            targetPrefab.AnimalDead();
        }
        VibratorManager.Instance.Vibrator(50);
        ShootEnd(true);
    }
    /// <summary>
    /// Classifies the hit as hostage or bandit by collider name, raises the target by 0.1 units,
    /// lets it react, adds its Score to AllScore directly and ends the shot with the camera path.
    /// </summary>
    void CheckHoStage(TargetPrefab targetPrefab)
    {
        ShootToHoStage = 0;

        for (int i = 0; i < CollisionGaList.Count; i++)
        {
            if (CollisionGaList[i].name.Equals("Hostage"))
            {
                ShootToHoStage = 2;
                break;
            }
        }
        if (ShootToHoStage == 0)
        {
            for (int i = 0; i < CollisionGaList.Count; i++)
            {
                if (CollisionGaList[i].name.Equals("Cateran"))
                {
                    ShootToHoStage = 1;
                    break;
                }
            }
        }

        targetPrefab.transform.localPosition = targetPrefab.transform.localPosition + new Vector3(0, 0.1f, 0);
        targetPrefab.ShootHostage();
        AllScore += targetPrefab.GetComponent<TargetPrefab>().Score;
        ShootEnd(true);
    }
    /// <summary>
    /// Ring targets score by parsing the collider's own name, unlike CheckAnimal, which parses the
    /// parent's name. Beehive targets hand off to their own component and end the shot without the
    /// camera path. Hostage types end it through CheckHoStage.
    /// </summary>
    void CheckTarget()
    {
        for (int i = 0; i < CollisionGaList.Count; i++)
        {

            TargetPrefab ShootTargetClone = null;
            ShootTargetClone = GetTargetPrefabByCollisionGa(CollisionGaList[i]);
            if (ShootTargetClone != null)
            {
                bool itemNotInList = true;
                for (int j = 0; j < TargetPrefabList.Count; j++)
                {
                    if (TargetPrefabList[j].gameObject == ShootTargetClone.gameObject)
                    {
                        itemNotInList = false;
                        break;
                    }
                }
                if (ShootTargetClone.ScoringRing)
                {
                    ScoringRing = true;
                    int score = int.Parse(CollisionGaList[i].name);
                    if (ScoringRingScore < score)
                    {
                        ScoringRingScore = score;
                    }
                }
                else if (itemNotInList)
                {
                    TargetPrefabList.Add(ShootTargetClone.gameObject);
                }

                switch (ShootTargetClone.GetComponent<TargetAnimation>()._newTargetType)
                {
                    case NewTargetType.默认:
                        break;
                    case NewTargetType.蜂巢:
                        ShootTargetClone.gameObject.GetComponent<TargetSpecialForBeehive>().CheckGaList(this);
                        ShootEnd();
                        return;
                    case NewTargetType.人质和匪徒:
                    case NewTargetType.匪徒:
                        CheckHoStage(ShootTargetClone);
                        break;
                    default:
                        break;
                }

            }
        }
        // Ring scoring needs no per-target loop because ShootEnd adds ScoringRingScore.
        if (ScoringRing)
        {
            //射中得分部分直接加
            ShootEnd(true);
        }
        else
        {
            // Adds each new target's Score once, using UsedTargetPrefabList to skip targets
            // already counted.
            for (int i = 0; i < TargetPrefabList.Count; i++)
            {
                bool itemNotInList = true;
                for (int j = 0; j < UsedTargetPrefabList.Count; j++)
                {
                    if (UsedTargetPrefabList[j] == TargetPrefabList[i])
                    {
                        itemNotInList = false;
                        break;
                    }
                }
                if (itemNotInList == true)
                {
                    UsedTargetPrefabList.Add(TargetPrefabList[i]);
                    AllScore += TargetPrefabList[i].GetComponent<TargetPrefab>().Score;
                }
            }
            // Balloons die without ending the shot. Fragile cargo dies and ends without the camera
            // path, and any other target ends with it. ShootEnd ignores later calls, so the first
            // non-balloon target in list order decides. A balloon-only hit leaves the arrow in
            // Shoot.
            for (int i = 0; i < TargetPrefabList.Count; i++)
            {
                if (TargetPrefabList[i].GetComponent<TargetPrefab>().Balloon)
                {
                    TargetPrefabList[i].GetComponent<TargetPrefab>().ShootToDead();
                }
                else if (TargetPrefabList[i].GetComponent<TargetPrefab>().FragileCargo)
                {
                    TargetPrefabList[i].GetComponent<TargetPrefab>().ShootToDead();
                    ShootEnd();
                }
                else if (!TargetPrefabList[i].GetComponent<TargetPrefab>().Balloon && !TargetPrefabList[i].GetComponent<TargetPrefab>().FragileCargo)
                {
                    ShootEnd(true);
                }
                TargetPrefabList[i].GetComponent<TargetPrefab>().SetAudio();
            }

        }

    }
    /// <summary>
    /// Checks the parent first, then each ancestor up to seven levels, and returns the nearest
    /// TargetPrefab or null. The object itself is never checked. When the nearer ancestors hold
    /// none, the next level has to exist, because reading parent past the root throws.
    /// </summary>
    TargetPrefab GetTargetPrefabByCollisionGa(GameObject ga)
    {
        TargetPrefab ShootTarget = null;

        if (ShootTarget == null && ga.transform.parent.GetComponent<TargetPrefab>())
        {
            ShootTarget = ga.transform.parent.GetComponent<TargetPrefab>();
        }
        if (ShootTarget == null && ga.transform.parent.parent.gameObject != null && ga.transform.parent.parent.GetComponent<TargetPrefab>())
        {
            ShootTarget = ga.transform.parent.parent.GetComponent<TargetPrefab>();
        }
        if (ShootTarget == null && ga.transform.parent.parent.parent.gameObject != null && ga.transform.parent.parent.parent.GetComponent<TargetPrefab>())
        {
            ShootTarget = ga.transform.parent.parent.parent.GetComponent<TargetPrefab>();
        }
        if (ShootTarget == null && ga.transform.parent.parent.parent.parent.gameObject != null && ga.transform.parent.parent.parent.parent.GetComponent<TargetPrefab>())
        {
            ShootTarget = ga.transform.parent.parent.parent.parent.GetComponent<TargetPrefab>();
        }
        if (ShootTarget == null && ga.transform.parent.parent.parent.parent.parent.gameObject != null && ga.transform.parent.parent.parent.parent.parent.GetComponent<TargetPrefab>())
        {
            ShootTarget = ga.transform.parent.parent.parent.parent.parent.GetComponent<TargetPrefab>();
        }
        if (ShootTarget == null && ga.transform.parent.parent.parent.parent.parent.parent.gameObject != null && ga.transform.parent.parent.parent.parent.parent.parent.GetComponent<TargetPrefab>())
        {
            ShootTarget = ga.transform.parent.parent.parent.parent.parent.parent.GetComponent<TargetPrefab>();
        }
        if (ShootTarget == null && ga.transform.parent.parent.parent.parent.parent.parent.parent.gameObject != null && ga.transform.parent.parent.parent.parent.parent.parent.parent.GetComponent<TargetPrefab>())
        {
            ShootTarget = ga.transform.parent.parent.parent.parent.parent.parent.parent.GetComponent<TargetPrefab>();
        }

        return ShootTarget;
    }
}
