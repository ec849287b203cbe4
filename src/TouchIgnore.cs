/*
 * Makes the attached UI element ignore every canvas raycast, so pointer events pass through to
 * whatever lies behind it.
 */
using UnityEngine;

public class TouchIgnore : MonoBehaviour,ICanvasRaycastFilter
{
    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {      
        return false;
    }
}
