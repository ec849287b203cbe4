/*
 * Holds a name and a text content as public strings, and does nothing else.
 */
using UnityEngine;

public class StageDataPrefab : MonoBehaviour
{
    public string DataName;
    public string DataContent;

    void Start()
    {

    }

    void Update()
    {

    }
}
