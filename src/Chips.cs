/*
 * Breaks an object into physics-driven chips and then puts it back together. Start records the
 * local position and rotation of every descendant. BeginByCollider makes the chips dynamic rigid
 * bodies tinted to the world colour and grows a sphere collider at TargetMass for 0.1 s to push
 * them apart. After a 2 s timer, Back restores the recorded poses and freezes the chips, and the
 * object returns to the pool. Init runs Back as well.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Chips : MonoBehaviour {

	public GameObject TargetMass;

	public List<Transform> ChipList = new List<Transform>();

	/// <summary>
	/// These lists run parallel to ChipList, so entry i in each one describes the same chip.
	/// </summary>
	List<Vector3> ChipPosList = new List<Vector3>();
	List<Vector3> ChipRotList = new List<Vector3>();

	// Use this for initialization
	void Start () {
		// GetComponentsInChildren includes this object's own transform, which the loop skips.
		Transform[] ts = GetComponentsInChildren<Transform>();

		for(int i = 0; i < ts.Length; i++)
		{
			if(ts[i]!= transform)
			{
				ChipList.Add(ts[i]);
				ChipPosList.Add(ts[i].localPosition);
				ChipRotList.Add(ts[i].localEulerAngles);
			}
		}
    }
	public void Init()
	{
		Back();
	}

    public void BeginByCollider(bool SetBaby = false)
	{
        // Fills the lists here if they are still empty, as when this runs before Start.
        if(ChipList.Count == 0)
        {
            Transform[] ts = GetComponentsInChildren<Transform>();

            for (int i = 0; i < ts.Length; i++)
            {
                if (ts[i] != transform)
                {
                    ChipList.Add(ts[i]);
                    ChipPosList.Add(ts[i].localPosition);
                    ChipRotList.Add(ts[i].localEulerAngles);
                }
            }
        }
		for(int i = 0; i < ChipList.Count; i++)
		{
			Rigidbody rig = ChipList[i].gameObject.GetComponent<Rigidbody>();
			if(null == rig) rig = ChipList[i].gameObject.AddComponent<Rigidbody>();
			rig.isKinematic = false;
			rig.useGravity = true;
			rig.mass = 1;
			rig.drag = 0;
			rig.angularDrag = 0;
			
			// Each chip needs a MeshRenderer. Reading material gives that chip its own material
			// instance to tint.
			ChipList[i].gameObject.GetComponent<MeshRenderer>().material.color = 
                    WorldManager._inst.WorldColor;

            // SetBaby puts the chips on layer 13, otherwise they go on layer 0.
            ChipList[i].gameObject.layer = SetBaby ? 13 : 0;


        }
        GameObject sphere = new GameObject("sphere");
        sphere.AddComponent<SphereCollider>();
        sphere.transform.position = TargetMass.transform.position;
        sphere.transform.localScale = Vector3.zero;
        // The sphere grows from zero to ChipsBoomPower in 0.1 s, and its collider shoves the
        // overlapping chips outward before it is destroyed.
        sphere.transform.DOScale(Vector3.one * ConfigureManager._inst.ChipsBoomPower, 0.1f).OnComplete(delegate {
            Destroy(sphere);
        });

        GameObject wait = new GameObject("wait");
		// A 2 s move tween on an empty object acts as the timer for restoring and pooling.
		wait.transform.DOLocalMoveX(wait.transform.localPosition.x + 10f, 2f).SetEase(Ease.Linear).OnComplete(delegate {
			Destroy(wait);
			Back();
            PoolManager.Instance.RetrunPrefab(gameObject);
        });

		
	}
	/// <summary>
	/// Kills chip tweens and restores each recorded pose, then makes every chip kinematic with no
	/// gravity so it stays put until the next BeginByCollider.
	/// </summary>
	void Back()
	{
		for(int i = 0; i < ChipList.Count; i++)
		{
            DOTween.Kill(ChipList[i]);
            ChipList[i].localPosition = ChipPosList[i];
			ChipList[i].localEulerAngles = ChipRotList[i];
        }
        for (int i = 0; i < ChipList.Count; i++)
        {
            Rigidbody rig = ChipList[i].gameObject.GetComponent<Rigidbody>();
            if (null == rig) rig = ChipList[i].gameObject.AddComponent<Rigidbody>();
            rig.useGravity = false;
            rig.isKinematic = true;
        }
    }

	// Update is called once per frame
	void Update () {
	}
}
