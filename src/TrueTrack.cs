/*
 * Holds inspector settings for track speed and return behaviour, and its Start and Update are
 * empty.
 */
using UnityEngine;

public class TrueTrack : MonoBehaviour
{
    [Header("轨迹运动速度")]
    public float TrackSpeed = 0;
    [Header("到达终点后原路返回（反之则直接移动至起始点）")]
    public bool TrackGoBack = false;

    void Start()
    {

    }

    void Update()
    {

    }
}
