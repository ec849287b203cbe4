/*
 * Shows a rotating 3D model of the selected shop equipment inside a RawImage. Start points the
 * camera at a screen-sized RenderTexture and puts that texture on the RawImage. Set3DBow hands the
 * current models back to the pool, then asks the pool for the named prefab under one shared holder
 * object. The callback it picks depends on the equipment panel's shop type, and each callback
 * places the instance and records it in mShowEquipments. That list is returned to the pool on the
 * next selection or on a switch to the Bttale state.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RawImageFor3DBow : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Awake, so the most recently woken instance wins.
    /// </summary>
    public static RawImageFor3DBow _inst;

    public Camera CameraFor3DBow;
    private string NowBowNumber;

    private GameObject Ga_Bow = null;
    /// <summary>
    /// Pooled instances currently on display, handed back to PoolManager as a whole.
    /// </summary>
    private List<GameObject> mShowEquipments = new List<GameObject>();
    private RenderTexture mRenderTexture = null;

    void Awake()
    {
        _inst = this;
        GameMain.ChangeStateEvent += ChangeStateEvent;
    }

    public void Set3DBow(string equipment_Name)
    {
        // Releases the previous selection's models before the new prefab is requested.
        PoolManager.Instance.RetrunPrefabs(mShowEquipments);


        NowBowNumber = equipment_Name;

        // The holder is created once and reused on every later call.
        if (Ga_Bow == null)
        {
            Ga_Bow = new GameObject("Ga_Bow");
        }


        switch (UIEquipmentPanel._inst.ShopEquipmentType)
        {
            case EquipmentType.Bow:
                PoolManager.Instance.GetPrefab("pk" + equipment_Name, Ga_Bow, PrefabType.Item, ShowBowCall);
                break;
            case EquipmentType.Arrow:
                // Arrows request three copies, and the loop index travels as the extra argument
                // that ShowArrowCall reads to pick each copy's slot.
                for (int i = 0; i < 3; i++)
                {
                    PoolManager.Instance.GetPrefab("pk" + equipment_Name, Ga_Bow, PrefabType.Item, ShowArrowCall, i);
                }

                break;
            case EquipmentType.OpticalSight:
                PoolManager.Instance.GetPrefab("pk" + equipment_Name, Ga_Bow, PrefabType.Item, ShowOpticalSight);
                break;
        }

        // Runs straight after the requests, whether or not their callbacks have fired yet.
        Ga_BowInit();
    }

    private void Ga_BowInit()
    {
        Ga_Bow.transform.SetParent(CameraFor3DBow.transform);
        // Starting at scale zero lets the 0.3 s tween below grow the holder to 1.1. The position
        // sits 10 units along the camera's local z.
        Ga_Bow.transform.localScale = Vector3.one * 0;
        Ga_Bow.transform.localPosition = new Vector3(0, -1, 10);

        // Stops tweens from an earlier call, including the endless spin, so repeated selections
        // don't stack rotations or scale tweens.
        Ga_Bow.transform.DOKill();

        Ga_Bow.transform.DOScale(Vector3.one * 1.1f, 0.3f).SetEase(Ease.Linear);

        Ga_Bow.transform.localEulerAngles = new Vector3(0, 0, 0);

        // A quick full turn (240°/s) hands off to an endless slow spin: 720° per 14 s, about
        // 51°/s.
        Ga_Bow.transform.DOLocalRotate(new Vector3(0, -360, 0), 1.5f, RotateMode.FastBeyond360)
            .SetEase(Ease.Linear).OnComplete(() =>
            {
                Ga_Bow.transform.DOLocalRotate(new Vector3(0, -720, 0), 14, RotateMode.FastBeyond360)
                    .SetEase(Ease.Linear).SetLoops(-1);
            });
    }


    void ShowBowCall(GameObject prefab, params object[] numStack)
    {
        mShowEquipments.Add(prefab);
        prefab.transform.localPosition = new Vector3(0, 1.2f, 0);
        // Multiplies the current scale rather than setting it, so 1.0 becomes 0.8.
        prefab.transform.localScale = prefab.transform.localScale*0.8f;
        
    }

    void ShowArrowCall(GameObject prefab, params object[] numStack)
    {
        mShowEquipments.Add(prefab);
        
        prefab.GetComponent<Arrow>().Init(Arrow.UseType.Game);
        // Index 0 is centred. Indices 1 and 2 sit at x = ±0.5 with mirrored yaw and roll to fan
        // out, and any other value leaves the transform untouched.
        switch (Convert.ToInt32(numStack[0]))
        {
            case 0:
                prefab.transform.localEulerAngles = new Vector3(-49.57f, 0f, 0f);
                prefab.transform.localScale = Vector3.one * 1.1f;
                prefab.transform.localPosition = new Vector3(-0.01f, 1.7f, -1.7f);
                break;
            case 1:
                prefab.transform.localEulerAngles = new Vector3(-49.068f, 10.757f, -8.168f);
                prefab.transform.localScale = Vector3.one * 1.1f;
                prefab.transform.localPosition = new Vector3(0.5f,1.7f,-1.7f);
                break;
            case 2:
                prefab.transform.localEulerAngles = new Vector3(-49.126f, -10.12f, 7.689f);
                prefab.transform.localScale = Vector3.one * 1.1f;
                prefab.transform.localPosition = new Vector3(-0.5f, 1.7f, -1.7f);
                break;
        }
    }

    void ChangeStateEvent(EGameStateType type)
    {
        // Only Bttale releases the models; every other state keeps them shown.
        if (type == EGameStateType.Bttale)
        {
            Debug.Log("return battle showEquipments");
            PoolManager.Instance.RetrunPrefabs(mShowEquipments);
        }
    }

    void ShowOpticalSight(GameObject prefab, params object[] numStacks)
    {
        mShowEquipments.Add(prefab);
        prefab.transform.localScale = Vector3.one * 2.03f;
        prefab.transform.localPosition = new Vector3( 0.17f, -0.57f ,-0.97f);
    }

    void ChangeScale(int no)
    {
        // Alternates between 1.3 on even steps and 2 on odd ones, one step every 7 s (6 s delay
        // plus 1 s tween). It recurses without a stop condition.
        Ga_Bow.transform.DOScale(Vector3.one * (no % 2 == 0 ? 1.3f : 2), 1f)
            .SetDelay(6).OnComplete(() => { ChangeScale(no + 1); });
    }

    // Use this for initialization
    void Start()
    {
        GameMain.ChangeStateEvent += ChangeStateEvent;
        // Sized once from the screen at Start, with a 24-bit depth buffer.
        mRenderTexture = new RenderTexture(Screen.width, Screen.height, 24);
        CameraFor3DBow.targetTexture = mRenderTexture;
        GetComponent<RawImage>().texture = mRenderTexture;
    }

    void OnDestroy()
    {
        // Awake and Start each subscribed, so both are removed; destroying the texture frees its
        // GPU memory.
        GameMain.ChangeStateEvent -= ChangeStateEvent;
        GameMain.ChangeStateEvent -= ChangeStateEvent;
        Destroy(mRenderTexture);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
