/*
 * Start gives each tree a random uniform scale between 4 and 6.5.
 */
using UnityEngine;

public class Tree : MonoBehaviour
{
    public Material TreeMaterial;

    void Start()
    {
        float ranNum = Random.Range(4f, 6.5f);
        transform.localScale = Vector3.one * ranNum;
    }

    void Update()
    {

    }
}
