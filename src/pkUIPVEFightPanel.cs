using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class pkUIPVEFightPanel : MonoBehaviour {



    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Returns this panel to the pool, then switches the game state to Game.
    /// </summary>
    public void EixtBattle()
    {
        PoolManager.Instance.RetrunPrefab(this.gameObject);
        Singleton<GameMain>.Instance.ChangeState(EGameStateType.Game);
    }
}
