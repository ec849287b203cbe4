/*
 * Adds beehive behaviour to a target whose TargetAnimation type is 蜂巢; for any other type, Start
 * and CheckGaList do nothing. Start finds the hive, its rope and the animator by fixed child
 * paths, spawns an idle effect and starts the animation. CheckGaList receives an arrow's
 * collisions. A hive hit starts the manager's hive coroutine and an attack effect turned toward
 * the player. A rope hit adds a reward, counts the target dead, lifts the hive and chains a break
 * effect and a reward particle effect through PoolManager callbacks. The private Shooted flag lets
 * only the first qualifying hit act.
 */
using DG.Tweening;
using UnityEngine;

public class TargetSpecialForBeehive : MonoBehaviour
{
    public GameObject Beehive;//蜂巢
    public GameObject BeehiveLine;//蜂巢绳子
    public Animator BeehiveAnimator;//动画
    /// <summary>
    /// This flag is separate from TargetPrefab.Shooted; either hit sets it, and CheckGaList returns
    /// at once while it is true.
    /// </summary>
    private bool Shooted;

    /// <summary>
    /// 蜂巢待机
    /// </summary>
    /// <param name="ga"></param>
    /// <param name="numStack"></param>
    private void CreateCall_pkEffect_mafeng_stand(GameObject ga, params object[] numStack)
    {
        // Pool callback from Start that places the idle effect requested against the hive at a
        // fixed local offset.
        ga.transform.localPosition = new Vector3(-2.2f, 0.05f, -2.13f);
    }

    /// <summary>
    /// 蜂巢击中
    /// </summary>
    /// <param name="ga"></param>
    /// <param name="numStack"></param>
    private void CreateCall_pkEffect_mafeng_atk(GameObject ga, params object[] numStack)
    {
        // An empty BeeAtk pivot is made at the hive's origin and turned toward the player.
        GameObject beeAtk = new GameObject("BeeAtk");
        beeAtk.transform.SetParent(Beehive.transform);
        beeAtk.transform.localPosition = Vector3.zero;
        beeAtk.transform.LookAt(_GameManager._inst.player.transform);
        ga.transform.SetParent(beeAtk.transform);
        ga.transform.localPosition = Vector3.zero;
        // The effect sits inside the pivot with a 180 degree yaw, so its facing follows the
        // pivot's LookAt.
        ga.transform.localEulerAngles = new Vector3(0, 180, 0);
    }

    /// <summary>
    /// 蜂巢坠落
    /// </summary>
    /// <param name="ga"></param>
    /// <param name="numStack"></param>
    private void CreateCall_pkEffect_mafengwo_sui(GameObject ga, params object[] numStack)
    {
        ga.transform.localPosition = new Vector3(-2.77f, 0, 0);
        ga.transform.localEulerAngles = new Vector3(0, 0, -90);
        // After its local placement, the break effect is moved under the world root, and the hive
        // is then hidden by scaling it to zero.
        ga.transform.SetParent(WorldManager._inst.transform);
        Beehive.transform.localScale = Vector3.zero;
        // A positive CommonParameterA picks the first effect name, and zero or less picks the
        // second.
        PoolManager.Instance.GetPrefab(
            GetComponent<TargetAnimation>().CommonParameterA > 0 ? "pkEffect_mafeng_glod_effect" : "pkEffect_mafeng_zuanshi_effect",
            ga, PrefabType.Effect, CreateRewardEffectCall);
    }

    /// <summary>
    /// 蜂巢坠落光效
    /// </summary>
    /// <param name="ga"></param>
    /// <param name="numStack"></param>
    private void CreateRewardEffectCall(GameObject ga, params object[] numStack)
    {
        ga.gameObject.SetActive(true);
        ga.transform.localEulerAngles = new Vector3(-90, 0, 0);
        ga.transform.localScale = Vector3.one * 0.3f;
        ga.transform.SetParent(WorldManager._inst.transform);
        ga.transform.localEulerAngles = new Vector3(-90, 0, 0);
        // The reward effect sits at height 1.5 when CommonParameterA is positive and at 1
        // otherwise, keeping its x and z.
        ga.transform.localPosition = new Vector3(ga.transform.localPosition.x, GetComponent<TargetAnimation>().CommonParameterA > 0 ? 1.5f : 1f, ga.transform.localPosition.z);
        ParticleSystem particleSystem = ga.GetComponent<ParticleSystem>();
        ParticleSystem.EmissionModule emissionModule = particleSystem.emission;
        // The burst count is CommonParameterA / 500 when A is positive and CommonParameterB
        // otherwise, cast to int; for example, A = 1200 gives 2 and A = 300 gives 0.
        emissionModule.burstCount = (int)(GetComponent<TargetAnimation>().CommonParameterA > 0 ? (GetComponent<TargetAnimation>().CommonParameterA / 500) : GetComponent<TargetAnimation>().CommonParameterB);
    }

    void Start()
    {
        Shooted = false;
        switch (gameObject.GetComponent<TargetAnimation>()._newTargetType)
        {
            case NewTargetType.默认:

                break;
            case NewTargetType.蜂巢:
                Debug.Log("蜂巢开始！");
                // These child paths are fixed, so a model with a different hierarchy makes Find
                // return null and .gameObject throw.
                Beehive = transform.Find("mafengwo_fbx_stand/Bone001/Bone002/Bone003/Bone004/1").gameObject;
                BeehiveLine = transform.Find("mafengwo_fbx_stand/Bone001/2").gameObject;
                PoolManager.Instance.GetPrefab("pkEffect_mafeng_stand", Beehive, PrefabType.Effect, CreateCall_pkEffect_mafeng_stand);
                BeehiveAnimator = transform.Find("mafengwo_fbx_stand").GetComponent<Animator>();
                // The animation plays at normal speed here, and ShootBeehiveLine later freezes it
                // by setting the speed to 0.
                BeehiveAnimator.Play("Take 001");
                BeehiveAnimator.speed = 1;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 箭射中蜂巢
    /// </summary>
    /// <param name="arrow"></param>
    public void CheckGaList(Arrow arrow)
    {
        if (Shooted)
            return;

        Debug.Log("射中蜂巢");
        switch (gameObject.GetComponent<TargetAnimation>()._newTargetType)
        {
            case NewTargetType.默认:

                break;
            case NewTargetType.蜂巢:
                // All collisions are scanned for a hive hit, meaning an object whose parent is
                // Beehive, before any rope hit is checked, so an arrow touching both counts as a
                // hive hit.
                for (int i = 0; i < arrow.CollisionGaList.Count; i++)
                {
                    if (arrow.CollisionGaList[i].transform.parent.gameObject == Beehive)
                    {
                        ShootBeehive();
                        return;
                    }
                }
                for (int i = 0; i < arrow.CollisionGaList.Count; i++)
                {
                    if (arrow.CollisionGaList[i].gameObject == BeehiveLine)
                    {
                        ShootBeehiveLine();
                        return;
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 击中蜂巢
    /// </summary>
    private void ShootBeehive()
    {
        // Unlike the rope hit, this path does not call OneTargetDead or add a reward.
        Shooted = true;
        if (_GameManager._inst)
        {
            // The coroutine runs on this component and starts only when a manager instance exists.
            StartCoroutine(_GameManager._inst.ShootedBeeHahive());
        }
        PoolManager.Instance.GetPrefab("pkEffect_mafeng_atk", Beehive, PrefabType.Effect, CreateCall_pkEffect_mafeng_atk);
    }

    /// <summary>
    /// 击中蜂巢绳子
    /// </summary>
    private void ShootBeehiveLine()
    {
        Shooted = true;
        // The reward is CommonParameterA when positive and CommonParameterB otherwise, truncated
        // to int; for example, A = 0 and B = 3 adds 3.
        _GameManager._inst.RewardNumber += (int)(GetComponent<TargetAnimation>().CommonParameterA > 0 ? GetComponent<TargetAnimation>().CommonParameterA : GetComponent<TargetAnimation>().CommonParameterB);
        _GameManager._inst.OneTargetDead();
        // The animator is frozen and the hive's tweens are killed before the 0.5 s rise to world y
        // = 5, and the break effect is requested only when that rise completes.
        BeehiveAnimator.speed = 0;
        Beehive.transform.DOKill();
        Beehive.transform.DOMove(new Vector3(Beehive.transform.position.x, 5, Beehive.transform.position.z), 0.5f).OnComplete(() =>
        {
            PoolManager.Instance.GetPrefab("pkEffect_mafengwo_sui", Beehive, PrefabType.UIAnimation, CreateCall_pkEffect_mafengwo_sui);
        });
        // Every beehive target still in TargetList, this one included, has its mafeng_jiantou
        // child hidden by zero scale, and destroyed entries are skipped by the null check.
        for (int i = 0; i < _GameManager._inst.TargetList.Count; i++)
        {
            if (_GameManager._inst.TargetList[i])
            {
                if (_GameManager._inst.TargetList[i].GetComponent<TargetAnimation>()._newTargetType == NewTargetType.蜂巢)
                {
                    _GameManager._inst.TargetList[i].transform.Find("mafengwo_fbx_stand/mafeng_jiantou").transform.localScale = Vector3.zero;
                }
            }
        }
    }

    void Update()
    {

    }
}
