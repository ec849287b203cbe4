using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The AI archer of the PVP match: picks a target by its AIData and shoots a non-player arrow at
/// it; Arrow reports the score through UIPVPFightPanel.GetScoreByPlayer2, which asks for the next.
/// </summary>
public class AIPlayer : MonoBehaviour
{
	public static AIPlayer _inst;

	// ShootTarget1..3: weights of the first three targets of the list; Ratio: accuracy in percent.
	public AIData Data = new AIData { ShootTarget1 = 50, ShootTarget2 = 30, ShootTarget3 = 20, Ratio = 60 };
	[Header("瞄准时间")]
	public float AimTime = 3f;

	bool mSearching;
	float mWait;

	void Awake()
	{
		_inst = this;
	}

	/// <summary>
	/// The next shot, AimTime from now, while the AI has arrows.
	/// </summary>
	public void NewSearchTarget()
	{
		mSearching = _GameManager._inst.FighterDataPlayer2.Arrow > 0;
		mWait = AimTime;
	}

	void Update()
	{
		if (!mSearching || UIPVPFightPanel._inst.GameTime <= 0)
		{
			return;
		}
		mWait -= Time.deltaTime;
		TargetPrefab target = mWait <= 0 ? PickTarget() : null;
		if (target)
		{
			mSearching = false;
			PoolManager.Instance.GetPrefab("pk" + ArrowC.mArrows[1001].prefabName, null, PrefabType.Item, ArrowCall, target);
		}
	}

	/// <summary>
	/// One of the first three live targets of the list, by the weights ShootTarget1..3.
	/// </summary>
	TargetPrefab PickTarget()
	{
		List<TargetPrefab> list = _GameManager._inst.TargetList;
		int[] weights = { Data.ShootTarget1, Data.ShootTarget2, Data.ShootTarget3 };
		int sum = 0;
		for (int i = 0; i < list.Count && i < 3; i++)
		{
			if (list[i])
			{
				sum += weights[i];
			}
		}
		int r = Random.Range(0, sum);
		for (int i = 0; i < list.Count && i < 3; i++)
		{
			if (list[i])
			{
				if (r < weights[i])
				{
					return list[i];
				}
				r -= weights[i];
			}
		}
		return null;
	}

	void ArrowCall(GameObject prefab, params object[] numStack)
	{
		Transform target = ((TargetPrefab)numStack[0]).transform;
		Arrow arrow = prefab.GetComponent<Arrow>();
		arrow.Init(Arrow.UseType.Battle);
		arrow.IsPlayer = false;
		// Off the bullseye by up to (100 - Ratio) / 50 of the outer ring's radius: Ratio 50 stays on the target.
		Vector2 miss = Random.insideUnitCircle * (100 - Data.Ratio) / 50f * target.lossyScale.x;
		arrow.transform.position = new Vector3(target.position.x + miss.x, target.position.y + miss.y, 0);
		// A non-player arrow flies straight along +z (Arrow.Update pins this rotation).
		arrow.transform.localEulerAngles = new Vector3(-90, 0, 0);
		arrow.ShootSpeed = 100;
		arrow.arrowState = ArrowState.Shoot;
		AudioManager._inst.CreateAudio(AudioEnum.射箭音效1);
	}
}
