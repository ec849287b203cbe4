/*
 * Manages the current world scene and its look. SetWorldMap loads a pooled scene prefab by map ID,
 * and the pool callback InitSceneCall stores it and sets ambient light and dead-line visibility by
 * stage type. The map goes back to the pool when GameMain switches to the Game state.
 * ChangeWorldColor tints every renderer under this object, the player and the targets with
 * WorldColor, swapping Mobile/Diffuse shaders for a cached Mobile/DiffuseX shader. CreateRangeMark
 * rebuilds paired distance markers along both sides of the lane.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework;
public class WorldManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake; other classes reach this manager through it.
	/// </summary>
	public static WorldManager _inst;

	public GameObject DeadLine;//死亡线

	public GameObject Ga_Plane;//地面
	public GameObject Ga_RangeMarks;//距离标识

	/// <summary>
	/// 世界色调
	/// </summary>
	public Color WorldColor;

	/// <summary>
	/// 基础的世界色调
	/// </summary>
	public Color BasicWorldColor;

	/// <summary>
	/// Prefabs are matched by name against the distance strings "30" to "270" built in
	/// CreateRangeMark.
	/// </summary>
	public List<GameObject> RangeMarkPrefabList = new List<GameObject>();

	/// <summary>
	/// 当前的世界
	/// </summary>
	public GameObject NowWorldMap;
	/// <summary>
	/// 当前的世界MAPID
	/// </summary>
	public int NowWorldMapID;
	public List<Material> SkyBoxMaterialList = new List<Material>();

	public Color SkyBoxColor;

	/// <summary>
	/// 目标点 放置点
	/// </summary>
	public GameObject TargetParent;
	/// <summary>
	/// Cached the first time a renderer with a Mobile/DiffuseX material is seen, and kept across
	/// calls. No shader swapping happens until it is found.
	/// </summary>
	Shader DeffuseX;

	void Awake()
	{
		_inst = this;

		BasicWorldColor = new Color(0, 0, 0, 0);

		// Subscribes to a static event; OnDestroy unsubscribes, so the event keeps no reference to
		// this instance after it is destroyed.
		GameMain.ChangeStateEvent += this.ChangeStateEvent;

		// A GameObject named TargetParent must exist in the scene at Awake, or .transform throws.
		// ChangeWorldColor reads _GameManager's TargetParent, not this field.
		TargetParent = GameObject.Find("TargetParent").transform.gameObject;
	}

	void OnDestroy()
	{
		GameMain.ChangeStateEvent -= this.ChangeStateEvent;
	}

	/// <summary>
	/// 设置世界地图
	/// </summary>
	public void SetWorldMap(int mapID)
	{
		NowWorldMapID = mapID;
		using (zstring.Block())
		{
			// Builds the pool key from the map ID, e.g. mapID 3 gives "pkSWorld3", and converts it
			// to a string inside the zstring block.
			zstring prefabName = zstring.Format("pkSWorld{0}", mapID);
			// InitSceneCall receives the instance once PoolManager supplies it.
			PoolManager.Instance.GetPrefab((string)prefabName,this.gameObject,PrefabType.Scene,InitSceneCall);
		}
	}

	/// <summary>
	/// 设置场景成功回调
	/// </summary>
	/// <param name="prefab">Prefab.</param>
	/// <param name="numStack">Number stack.</param>
	private void InitSceneCall(GameObject prefab, params object[] numStack){

        //绑定当前游戏场景
        NowWorldMap = prefab;
        // The dead line is hidden first so that only zombie mode shows it. Stage types not listed
        // keep the previous ambient colour.
        DeadLine.gameObject.SetActive(false);
		switch (_GameManager._inst.NowStageData.StageType)
		{
		    case StageType.普通模式_1:
			    RenderSettings.ambientSkyColor = new Color(1, 1, 1, 1);
                break;
		case StageType.丧尸模式_2:
			RenderSettings.ambientSkyColor = new Color(0.26f, 0.26f, 0.52f) ;
			DeadLine.gameObject.SetActive(true);
			break;
		case StageType.计时模式_3:
			RenderSettings.ambientSkyColor = new Color(1, 1, 1, 1);
			break;
        case StageType.动物模式_4:
            RenderSettings.ambientSkyColor = new Color(1, 1, 1, 1);
            break;
        case StageType.人质模式_5:
                RenderSettings.ambientSkyColor = new Color(1, 1, 1, 1);
                break;
        case StageType.蜂巢模式_6:
                RenderSettings.ambientSkyColor = new Color(1, 1, 1, 1);
                break;
        }

	}

	/// <summary>
	/// 监听GameMain.ChangeStateEvent事件
	/// 当GameMain类中调用GameMain.ChangeStateEvent()方法时 ，本方法回一同生成
	/// </summary>
	/// <param name="type">Type.</param>
	private void ChangeStateEvent(EGameStateType type)
	{
		//战斗中的状态直接回静默状态后返回对象池
		if (EGameStateType.Game == type) {
			Debug.Log ("归还场景预制体");
			// The null check prevents returning the same map twice if the state is entered again.
			// Other states leave the map in place.
			if (null != NowWorldMap) {
				PoolManager.Instance.RetrunPrefab(NowWorldMap);
				NowWorldMap=null;
			}
		}
	}

	void Start ()	{
	}

	/// <summary>
	/// Reading .material gives each renderer its own material instance, so tinting one does not
	/// change the shared asset.
	/// </summary>
	public void ChangeWorldColor()
	{
		// 场景中
		MeshRenderer[] meshRenderers = this.GetComponentsInChildren<MeshRenderer>(); 
		for (int i = 0; i < meshRenderers.Length; i++) {

            // 获取一个shader类型
            if (DeffuseX==null) {
				// Detecting and swapping never happen on the same renderer. A Mobile/Diffuse
				// material seen before DiffuseX is found keeps its shader until a later call.
				if (meshRenderers [i].material.shader.name.Equals ("Mobile/DiffuseX")) {
					DeffuseX = meshRenderers [i].material.shader;
				}
			} else {			
				if (meshRenderers [i].material.shader.name.Equals ("Mobile/Diffuse")) {
					meshRenderers [i].material.shader = DeffuseX;
				}
                if (meshRenderers[i].material.shader.name.Equals("Particles/Alpha Blended"))
                {
					// Particles get half the world colour, alpha included; e.g. (1, 0.8, 0.6, 1)
					// gives (0.5, 0.4, 0.3, 0.5). The main colour is still set below.
					meshRenderers[i].material.SetColor("_TintColor", WorldColor * 0.5f);
                }

            }
           
			meshRenderers [i].material.color = WorldColor;
		}
       
		SpriteRenderer[] spriteRenderers = this.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            spriteRenderers[i].color = WorldColor;
		}

		// 弓
		SkinnedMeshRenderer[] skinnedMeshRenderers = this.GetComponentsInChildren<SkinnedMeshRenderer>(); 
		for (int i = 0; i < skinnedMeshRenderers.Length; i++) { 
			
			if (DeffuseX==null) {
				if (skinnedMeshRenderers [i].material.shader.name.Equals ("Mobile/DiffuseX")) {
					DeffuseX = skinnedMeshRenderers [i].material.shader;
				}
			} else {			
				if (skinnedMeshRenderers [i].material.shader.name.Equals ("Mobile/Diffuse")) {
					skinnedMeshRenderers [i].material.shader = DeffuseX;
				}
			}
				
			skinnedMeshRenderers [i].material.color = WorldColor;
		} 
		// 玩家
		GameObject player = _GameManager._inst.player.gameObject;
		MeshRenderer[] playerMeshRenderers = player.GetComponentsInChildren<MeshRenderer>(); 
		for (int i = 0; i < playerMeshRenderers.Length; i++) {

			if (DeffuseX == null) {
				if (playerMeshRenderers [i].material.shader.name.Equals ("Mobile/DiffuseX")) {
					DeffuseX = playerMeshRenderers [i].material.shader;
				}
			} else {
				if (playerMeshRenderers [i].material.shader.name.Equals ("Mobile/Diffuse")) {
					playerMeshRenderers [i].material.shader = DeffuseX;
				}
			}
			playerMeshRenderers [i].material.color = this.WorldColor;
		}

		SkinnedMeshRenderer[] playerSkinnedMeshRenderers = player.GetComponentsInChildren<SkinnedMeshRenderer>();
		for (int i = 0; i < playerSkinnedMeshRenderers.Length; i++) {
			if (DeffuseX == null) {
				if (playerSkinnedMeshRenderers [i].material.shader.name.Equals ("Mobile/DiffuseX")) {
					DeffuseX = playerSkinnedMeshRenderers [i].material.shader;
				}
			} else {
				if (playerSkinnedMeshRenderers [i].material.shader.name.Equals ("Mobile/Diffuse")) {
					playerSkinnedMeshRenderers [i].material.shader = DeffuseX;
				}
			}
			playerSkinnedMeshRenderers [i].material.color = this.WorldColor;
		}

		// 目标点
		GameObject TargetParent = _GameManager._inst.TargetParent;
		MeshRenderer[] TargerArr = TargetParent.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0, count = TargerArr.Length; i < count; i++)
		{
            //目标靶心不需要改变色调
            if (TargerArr[i].name.Equals("Red"))
            {
                // Renderers named "Red" get a fixed mid grey, and their shaders are left alone.
                TargerArr[i].material.color = new Color(0.5f,0.5f,0.5f,1);
                continue;
            }
			
            if (DeffuseX==null) {
				if (TargerArr [i].material.shader.name.Equals ("Mobile/DiffuseX")) {
					DeffuseX = TargerArr [i].material.shader;
				}
			} else {			
				if (TargerArr [i].material.shader.name.Equals ("Mobile/Diffuse")) {
					TargerArr [i].material.shader = DeffuseX;
				}
			}
						
			TargerArr [i].material.color = WorldColor;
		}
	}

	void Update ()	{
	}

	/// <summary>
	/// 创建距离标识
	/// </summary>
	public void CreateRangeMark(){

		ClearChild(this.Ga_RangeMarks);

		// Builds marks for 25 distances: markID = (i+3)*10, so i=0 gives "30" and i=24 gives
		// "270". A distance with no matching prefab gets no mark.
		for (int i = 0; i < 25; i++) {
			string markID = ((i+3) * 10).ToString();
			for (int j = 0; j < RangeMarkPrefabList.Count; j++)
			{
				if (RangeMarkPrefabList[j].name.Equals(markID)) {
					GameObject prefab = GameObject.Instantiate(RangeMarkPrefabList[j].gameObject);
					GameObject prefabR = GameObject.Instantiate(RangeMarkPrefabList[j].gameObject);
					prefab.transform.SetParent(Ga_RangeMarks.transform);
					prefabR.transform.SetParent(Ga_RangeMarks.transform);
					prefab.transform.localEulerAngles = new Vector3(-90, 180, 0);
					prefabR.transform.localEulerAngles = new Vector3(-90, 180, 0);
					// Left and right copies sit at x = ±7.5, with z equal to the distance, e.g. z
					// = 30 for "30".
					prefab.transform.localPosition = new Vector3(-7.5f, 0.5f, int.Parse(markID));
					prefabR.transform.localPosition = new Vector3(7.5f, 0.5f, int.Parse(markID));
					prefab.transform.name = markID + "_Left";
					prefabR.transform.name = markID + "_Right";

					break;
				}
			}
		}
	}

	/// <summary>
	/// 清空物体下所有子物体
	/// </summary>
	/// <param name="ga">Ga.</param>
	public void ClearChild(GameObject ga){
		
		// The result includes ga's own transform, which is skipped, and leaves out inactive
		// children. Destroying a parent also destroys its children, so their later entries compare
		// as null and are skipped.
		Transform[] transforms = ga.GetComponentsInChildren<Transform>();
		for (int j = 0; j < transforms.Length; j++) {
			if (transforms [j] != null && transforms [j] != ga.transform) {
				// Destroyed immediately, so the marks rebuilt right after are not mixed with old
				// ones in the same frame.
				DestroyImmediate(transforms [j].gameObject);
			}
		}
	}
}
