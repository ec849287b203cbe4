using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ArrowLine : MonoBehaviour {

    public List<GameObject> TriggerList = new List<GameObject>();

    // Use this for initialization
    void Start () {

	}
	
    Vector3 basic_pos;
	// Update is called once per frame
	void Update () {
        // The trigger list is rebuilt whenever the object moves, so it only holds contacts at the
        // current position.
        if(basic_pos != transform.position)
        {
            basic_pos = transform.position;
            TriggerList = new List<GameObject>();
        }
    }

    void OnTriggerStay(Collider other)
    {
        bool itemNotInList = true;
        for (int i = 0; i < TriggerList.Count; i++)
        {
            // The null check skips entries whose objects were destroyed.
            if (TriggerList[i] && TriggerList[i].gameObject == other.gameObject)
            {
                itemNotInList = false;
                break;
            }
        }
        if (itemNotInList)
        {
            TriggerList.Add(other.gameObject);
        }
    }

    // A collider that leaves while the object stays still leaves the list too.
    void OnTriggerExit(Collider other)
    {
        TriggerList.Remove(other.gameObject);
    }
}
