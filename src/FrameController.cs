/*
 * Asks Unity to aim for 60 frames per second once this component wakes.
 */
using UnityEngine;

public class FrameController : MonoBehaviour
{
    private float m_LastUpdateShowTime = 0f;
    private int m_FrameUpdate = 0;
    private float m_FPS = 0;
    private float m_UpdateShowDeltaTime = 0.01f;


    void Awake()
    {
        Application.targetFrameRate = 60;
    }
}
