using UnityEngine;

/// <summary>
/// Start and Update are empty, so adding this component changes nothing.
/// </summary>
public class mesh : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
