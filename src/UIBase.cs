using UnityEngine;

public class UIBase : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The default does nothing; overriding classes decide what the state means for scrolling.
    /// </summary>
    public virtual void SetScrollRect(bool state)
    {

    }
}
