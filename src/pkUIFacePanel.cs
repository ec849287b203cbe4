/*
 * Shows a grid of avatar buttons, marks the player's saved face and lets the player pick another
 * or close the panel. Start wires the buttons, loads their sprites and places the marker through
 * SetFaceImage. Each pick saves the new face through SaveManager and moves the marker again.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class pkUIFacePanel : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened panel.
    /// </summary>
    public static pkUIFacePanel _inst;

    public GameObject FacePanel;
    public GameObject BtnFaceClose;
    public GameObject ImgFaceChoose;
    public List<GameObject> BtnFaceList = new List<GameObject>();
    public Text mTAwatar;

    void Awake () {
        _inst = this;
    }

    // Use this for initialization
    void Start () {
        mTAwatar.text = StrUtil.GetText("AVATAR");
        // Zero offsets stretch the panel to fill its parent's rect.
        GetComponent<RectTransform>().offsetMax = Vector2.zero;
        GetComponent<RectTransform>().offsetMin = Vector2.zero;
        EventTriggerListener.Get(BtnFaceClose.gameObject).onClick = BtnClickFace;
        // Exactly 12 buttons are wired, so BtnFaceList needs at least 12 entries; button i gets
        // sprite "i+1", e.g. index 0 shows "1".
        for (int i = 0; i < 12; i++)
        {
            EventTriggerListener.Get(BtnFaceList[i].gameObject).onClick = BtnClickChooseFace;
            BtnFaceList[i].gameObject.GetComponent<Image>().sprite = PoolManager.Instance.GetSprite("Face", (i + 1).ToString());

        }
        SetFaceImage();

    }

    private void SetFaceImage()
    {
        for (int i = 0; i < BtnFaceList.Count; i++)
        {
            // Buttons are matched by GameObject name against the saved face number; if none
            // matches, the marker stays where it was.
            if (BtnFaceList[i].name.Equals(SaveManager._inst.playerData.Face.ToString()))
            {
                ImgFaceChoose.transform.localPosition = BtnFaceList[i].transform.localPosition + new Vector3(37,-17,0);
                break;
            }
        }
    }

    private void BtnClickChooseFace(GameObject ga)
    {
        // Button names must parse as integers, or int.Parse throws before anything is saved.
        int ind = int.Parse(ga.name);
        SaveManager._inst.SetPlayerFace(ind);
        SetFaceImage();
    }

    private void BtnClickFace(GameObject ga)
    {
        if (ga==BtnFaceClose.gameObject)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效3, false);
            gameObject.SetActive(false);
            // The panel is deactivated before it is handed back to the pool.
            PoolManager.Instance.RetrunPrefab(gameObject);
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
