/*
 * Begin finds the optional Hostage and Cateran children, stores them in the public fields and
 * resets their local rotation to zero; if a child is missing, its field keeps its previous value.
 */
using UnityEngine;

public class TargetSpecialForHostage : MonoBehaviour
{
    public GameObject Ga_Hostage;
    public GameObject Ga_Cateran;

    void Start()
    {

    }

    public void Begin()
    {
        if (transform.Find("Hostage"))
        {
            Ga_Hostage = transform.Find("Hostage").gameObject;
            Ga_Hostage.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        if (transform.Find("Cateran"))
        {
            Ga_Cateran = transform.Find("Cateran").gameObject;
            Ga_Cateran.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
    }

    void Update()
    {

    }
}
