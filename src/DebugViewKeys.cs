using UnityEngine;

/// <summary>
/// Opens the debug views: F5 PurchaseTest, F6 test, F7 the track editor (under GameMain, so its camera is Camera.main).
/// </summary>
public class DebugViewKeys : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F5))
        {
            Open("pkPurchaseTest");
        }
        if (Input.GetKeyDown(KeyCode.F6))
        {
            Open("pkTest");
        }
        if (Input.GetKeyDown(KeyCode.F7))
        {
            Open("pkTrackEdit");
        }
    }

    void Open(string view)
    {
        PoolManager.Instance.GetPrefab(view, Singleton<GameMain>.Instance.gameObject, PrefabType.UI);
    }
}
