/*
 * Test harness for purchasing in which six buttons share one click handler. Button A buys the
 * "Stack of Coins" product through the linked PurchaseManager, button F clears the on-screen debug
 * text, and the other buttons do nothing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class PurchaseTest : MonoBehaviour {

    public static PurchaseTest _inst ;
    public PurchaseManager purchaseManager ;
    public Text Debug_Text;

    public GameObject BtnA;
    public GameObject BtnB;
    public GameObject BtnC;
    public GameObject BtnD;
    public GameObject BtnE;
    public GameObject BtnF;

	// Use this for initialization
    void Awake()
    {
        _inst = this;
    }

	void Start () {
        // Every button routes to BtnClick, which tells them apart by comparing the clicked object.
        EventTriggerListener.Get(BtnA.gameObject).onClick = BtnClick;
        EventTriggerListener.Get(BtnB.gameObject).onClick = BtnClick;
        EventTriggerListener.Get(BtnC.gameObject).onClick = BtnClick;
        EventTriggerListener.Get(BtnD.gameObject).onClick = BtnClick;
        EventTriggerListener.Get(BtnE.gameObject).onClick = BtnClick;
        EventTriggerListener.Get(BtnF.gameObject).onClick = BtnClick;
	}

    public void SetDebug(string log)
    {
        // Appends each message on a new line, so the text keeps growing until button F clears it.
        Debug_Text.text += "\n"+log;
    }

    void BtnClick(GameObject ga)
    {
        if(ga == BtnA.gameObject)
        {
            purchaseManager.OnPurchaseClicked("Stack of Coins");
        }
        else if(ga == BtnB.gameObject)
        {

        }
        else if(ga == BtnC.gameObject)
        {

        }
        else if(ga == BtnD.gameObject)
        {

        }
        else if(ga == BtnE.gameObject)
        {

        }
        else if(ga == BtnF.gameObject)
        {
            Debug_Text.text = string.Empty;
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
