/*
 * Each target registers itself with _GameManager at Start, then reacts to hits in several ways.
 * AnimalDead and ShootHostage mark the target shot, report it dead, run TargetAnimation.AnimalDead
 * and play a sound chosen by the object's name. ShootToDead vibrates, asks PoolManager for a chips
 * prefab named after the object, and hides the object's meshes and colliders. It then either hands
 * off to the nesting logic or reports the target dead. ScoringRingToDead tips the target over and
 * turns off its colliders. The shared Shooted flag stops the first three from acting twice, and
 * ClearCollision and ClearMeshAndCollision set it to their argument.
 */
using GameFramework;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using DG.Tweening;

public class TargetPrefab : MonoBehaviour
{
    [Header("【默认分数】：仅作用于非靶盘的物体，此分数为默认分数，优先使用关卡编辑器内的分数")]
    public int Score;
    [Header("【易碎品】：击中后消失,箭同时消失")]
    public bool FragileCargo;
    [Header("【气球类】：击中后消失,但不影响箭")]
    public bool Balloon;
    [Header("【套娃】：执行套娃逻辑")]
    public bool SetBaby;
    [Header("【待机】：开场不出现，等待一定时间后出现")]
    public float WaitTime = 0;
    [Header("【动作编号】：按照不同规则进行移动")]
    public int AnimationNumber;
    [Header("【靶环】：不按照默认分数算分，而是按照靶环来算分")]
    public bool ScoringRing;
    [Header("【动物】：不按照默认分数算分，而是按照红盘分数来算分")]
    public bool Animal;
    /// <summary>
    /// Every hit path sets this flag, and AnimalDead, ShootHostage and ShootToDead return early
    /// while it is true.
    /// </summary>
    public bool Shooted;

    void Start()
    {
        Shooted = false;
        // A duplicate's " (n)" suffix is dropped, so the name-based sound and chip lookups find it.
        name = Regex.Replace(name, @" \(.*\)", string.Empty);
        // The manager's TargetList is filled here before OneTargetCreate is called; the beehive
        // target later walks this list.
        _GameManager._inst.TargetList.Add(this);
        _GameManager._inst.OneTargetCreate();
    }

    void Update()
    {

    }

    /// <summary>
    /// 动物击中
    /// </summary>
    public void AnimalDead()
    {
        // Because of this guard, several arrows hitting the same animal still report one dead
        // target and play one sound.
        if (Shooted)
            return;

        Shooted = true;
        _GameManager._inst.OneTargetDead();
        GetComponent<TargetAnimation>().AnimalDead();
        SetAudio();
    }

    /// <summary>
    /// 靶环击中
    /// </summary>
    public void ScoringRingToDead()
    {
        // DOKill stops any running tweens on the transform, so a movement tween does not fight the
        // 0.25 s tip to 80 degrees on x.
        transform.DOKill();
        transform.DOLocalRotate(new UnityEngine.Vector3(80, transform.localEulerAngles.y, 0), 0.25f);
        // ClearCollision(true) marks the target shot and turns its child MeshColliders off when a
        // zero-length tween completes.
        ClearCollision(true);
    }

    /// <summary>
    /// 射击，碰撞声效
    /// </summary>
    public void SetAudio()
    {
        // Sound is chosen by exact object name (Start drops a duplicate's suffix), so a renamed
        // instance plays no sound at all.
        if (transform.name.Equals("Target_21"))
        {
            AudioManager._inst.CreateAudio(AudioEnum.射中犀牛音效);
        }
        else if (transform.name.Equals("Target_22"))
        {
            AudioManager._inst.CreateAudio(AudioEnum.射中熊音效);
        }
        else if (transform.name.Equals("Target_23"))
        {
            AudioManager._inst.CreateAudio(AudioEnum.射中兔子音效);
        }
        else if (transform.name.Equals("Target_24"))
        {
            AudioManager._inst.CreateAudio(AudioEnum.射中狮子音效);
        }
        else if (transform.name.Equals("Target_25"))
        {
            AudioManager._inst.CreateAudio(AudioEnum.射中鹿音效);
        }
        else if (transform.name.Equals("Target_26"))
        {
            AudioManager._inst.CreateAudio(AudioEnum.射中老鹰音效);
        }
        else if (transform.name.Equals("Target_27"))
        {
            // Target_27 plays the same sound as Target_22.
            AudioManager._inst.CreateAudio(AudioEnum.射中熊音效);
        }
        else if (transform.name.Equals("Target_7") ||
           transform.name.Equals("Target_11") ||
           transform.name.Equals("Target_33") ||
           transform.name.Equals("Target_34") ||
           transform.name.Equals("Target_35") ||
           transform.name.Equals("Target_36") ||
           transform.name.Equals("Target_37") ||
           transform.name.Equals("Target_40") ||
           transform.name.Equals("Target_43"))
        {
            // Names that are in none of these groups, such as Target_6, fall through and play
            // nothing.
            AudioManager._inst.CreateAudio(AudioEnum.射中木板的音效);
        }
        else if (transform.name.Equals("Target_4") ||
            transform.name.Equals("Target_5") ||
            transform.name.Equals("Target_9") ||
            transform.name.Equals("Target_10") ||
            transform.name.Equals("Target_29") ||
            transform.name.Equals("Target_30") ||
            transform.name.Equals("Target_31"))
        {
            AudioManager._inst.CreateAudio(AudioEnum.射中水果的音效);
        }
        else if (transform.name.Equals("Target_1") ||
           transform.name.Equals("Target_2") ||
           transform.name.Equals("Target_3"))
        {
            AudioManager._inst.CreateAudio(AudioEnum.射中酒瓶的音效);
        }
        else if (transform.name.Equals("Target_14") ||
                 transform.name.Equals("Target_15") ||
                 transform.name.Equals("Target_16") ||
                 transform.name.Equals("Target_17") ||
                 transform.name.Equals("Target_18") ||
                 transform.name.Equals("Target_19") ||
                 transform.name.Equals("Target_20"))
        {
            AudioManager._inst.CreateAudio(AudioEnum.射中盘子的音效);
        }
    }

    /// <summary>
    /// Runs the same sequence as AnimalDead: the Shooted guard, one OneTargetDead call,
    /// TargetAnimation.AnimalDead and the name-keyed sound.
    /// </summary>
    public void ShootHostage()
    {
        if (Shooted)
            return;

        Shooted = true;
        _GameManager._inst.OneTargetDead();
        GetComponent<TargetAnimation>().AnimalDead();
        SetAudio();
    }

    /// <summary>
    /// 击中消失
    /// </summary>
    public void ShootToDead()
    {
        if (Shooted)
            return;

        Singleton<VibratorManager>.Instance.Vibrator(50);
        using (zstring.Block())
        {
            /// 2.0破碎效果销毁
            string prefabName = transform.name;
            // Only the text after the last '/' is kept, and LastIndexOf returns -1 when there is
            // no slash, so Remove(0, 0) leaves the name whole; for example "A/Target_4" becomes
            // "Target_4" and the requested prefab is "Target_4ChipsFor".
            int lastIndex = prefabName.LastIndexOf('/');
            prefabName = prefabName.Remove(0, lastIndex + 1);
            // PrefabCall receives the chips object once the pool delivers it.
            PoolManager.Instance.GetPrefab(zstring.Format("{0}{1}", prefabName, "ChipsFor"), gameObject, PrefabType.Item, PrefabCall);
        }
        // The meshes are hidden at once, while the colliders change only in the completion
        // callback of a zero-length tween.
        ClearMeshAndCollision(true);

        // A SetBaby target gets Shooted reset to false so its next layer can still be hit, and
        // Baby_Hit takes over; only other targets count as dead here.
        if (SetBaby)
        {
            Shooted = false;
            GetComponent<TargetAnimation>().Baby_Hit();
        }
        else
        {
            Shooted = true;
            _GameManager._inst.OneTargetDead();
        }
    }

    /// <summary>
    /// Puts the chips object beside the target under the same parent, with the same local position,
    /// scale and rotation. It then gives Chips the child named "Mass", which must exist or
    /// .gameObject throws, along with the SetBaby flag.
    /// </summary>
    private void PrefabCall(GameObject prefab, params object[] numStack)
    {
        prefab.transform.SetParent(transform.parent);
        prefab.transform.localPosition = transform.localPosition;
        prefab.transform.localScale = transform.localScale;
        prefab.transform.localEulerAngles = transform.localEulerAngles;

        Chips chips = prefab.GetComponent<Chips>();
        chips.TargetMass = transform.Find("Mass").gameObject;
        chips.BeginByCollider(SetBaby);
    }

    /// <summary>
    /// Shooted takes the value of clear at once, but colliders change only when the tween on a
    /// temporary "wait" object finishes. That takes zero seconds when clearing and 2 seconds when
    /// restoring, and each child MeshCollider is then set to !clear.
    /// </summary>
    public void ClearCollision(bool clear)
    {
        Shooted = clear;

        GameObject wait = new GameObject("wait");
        wait.transform.DOLocalMoveX(wait.transform.localPosition.x + 10, clear ? 0 : 2).SetEase(Ease.Linear).OnComplete(() =>
        {
            // The temporary object exists only to time this callback and is destroyed here.
            Destroy(wait);
            MeshCollider[] listMeshCollider = GetComponentsInChildren<MeshCollider>();
            for (int i = 0; i < listMeshCollider.Length; i++)
            {
                if (listMeshCollider[i].gameObject.GetComponent<MeshCollider>())
                    listMeshCollider[i].gameObject.GetComponent<MeshCollider>().enabled = !clear;
            }
        });
    }

    /// <summary>
    /// Works like ClearCollision except that the collider tween has zero duration either way.
    /// </summary>
    public void ClearMeshAndCollision(bool clear)
    {
        Shooted = clear;

        GameObject wait = new GameObject("wait");
        wait.transform.DOLocalMoveX(wait.transform.localPosition.x + 10, clear ? 0 : 0).SetEase(Ease.Linear).OnComplete(() =>
        {
            Destroy(wait);
            MeshCollider[] listMeshCollider = GetComponentsInChildren<MeshCollider>();
            for (int i = 0; i < listMeshCollider.Length; i++)
            {
                if (listMeshCollider[i].gameObject.GetComponent<MeshCollider>())
                    listMeshCollider[i].gameObject.GetComponent<MeshCollider>().enabled = !clear;
            }
        });
        // Every child MeshRenderer is switched to !clear immediately, before the collider callback
        // runs, so the object disappears or reappears at once.
        MeshRenderer[] listMeshRenderer = GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < listMeshRenderer.Length; i++)
        {
            if (listMeshRenderer[i].gameObject.GetComponent<MeshRenderer>())
                listMeshRenderer[i].gameObject.GetComponent<MeshRenderer>().enabled = !clear;
        }
    }
}
