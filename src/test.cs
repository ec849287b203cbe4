/*
 * Awake caps the frame rate and shows sprite G1 from a Resources atlas, and Update maps the F, D
 * and Q keys to prefab actions. GetPrefabCall collects objects under this one, and RemovePrefab
 * hands them all back to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GameFramework;

public class test : MonoBehaviour {
    public Image mImage;
    public Text mText;
    private List<GameObject> mAllPrefabs = new List<GameObject>();

    private int index = 0;

    void Awake()
    {
        Application.targetFrameRate = 60;
        var atlas = Resources.Load<UnityEngine.U2D.SpriteAtlas>("SpriteAtlas/Equip_G");
        mImage.sprite = atlas.GetSprite("G1");
    }


    // Use this for initialization
    void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.F))
        {
            TestGetPrefab();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            RemovePrefab();
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            DestroyP();
        }
	}

    public void DestroyP()
    {
    }

    private void testS(string s)
    {

    }

    /// <summary>
    /// Builds the path inside a zstring block; Intern is called before the block ends so the result
    /// outlives it. The first call gives "Prefabs/UI/1".
    /// </summary>
    private zstring testRz()
    {
        index++;
        using (zstring.Block())
        {
            return zstring.Format("{0}{1}", "Prefabs/UI/", index).Intern();
        }
    }

    public void TestGetPrefab()
    {
    }

    void GetPrefabCall(GameObject prefab, int index)
    {
        prefab.transform.parent = gameObject.transform;
        mAllPrefabs.Add(prefab);
    }

    public void RemovePrefab()
    {
        for (int i = 0; i < mAllPrefabs.Count; i++)
        {
            PoolManager.Instance.RetrunPrefab(mAllPrefabs[i]);
        }
        // Clearing after returning keeps a second D press from returning the same objects again.
        mAllPrefabs.Clear();
    }
}
