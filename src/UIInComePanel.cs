/*
 * Shows a reward popup and closes it again. ShowInComePanel brings the panel to the front. It
 * takes the icon from UIManager's sprite list for the given ShopType and level and writes the
 * amount. Start localizes the confirm label, wires the OK button and starts an endless spin on the
 * first light image. On confirm, the handler redraws the shop panel if it is open and hides the
 * popup. When the shop panel exists but is hidden, it also restores the time scale and shows the
 * fight panel's return button. Last, it refreshes the main menu's player data display.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class UIInComePanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so that other panels, such as the main menu's daily gift, can reach
    /// ShowInComePanel; if more than one instance wakes, the last one wins.
    /// </summary>
    public static UIInComePanel _inst;
    public GameObject This_Ga;                                  //自身物体
    public GameObject BtnOK;                                   //确认按钮
    public Image ImgIcon;                               //奖励图标
    public Text Txt_Title;                              //标题文本
    public Text Txt_Number;                              //数量文本
    public GameObject ImgLight1;
    public GameObject ImgLight2;

    public Text mTConfirm;
    void Awake()
    {
        _inst = this;
    }
    void Start()
    {
        mTConfirm.text = StrUtil.GetText("CONFIRM");
        EventTriggerListener.Get(BtnOK.gameObject).onClick = BtnClick;
        // DOKill clears any earlier tween on the light before the loop starts, so two rotations
        // never stack.
        ImgLight1.transform.localScale = Vector3.one * 4f;
        ImgLight1.transform.DOKill();
        // A -360 degree turn over 20 seconds with linear ease and infinite loops (-1) gives a
        // steady 18 degrees per second.
        ImgLight1.transform.DOLocalRotate(ImgLight1.transform.localEulerAngles + new Vector3(0, 0, -360), 20f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
        ImgLight2.gameObject.SetActive(false);
    }
    /// <summary>
    /// 按钮事件
    /// </summary>
    /// <param name="ga"></param>
    void BtnClick(GameObject ga)
    {
        //如果商店界面存在
        if (UISupplePanel._inst && UISupplePanel._inst.This_Ga.gameObject.activeSelf)
        {
            //重刷商店界面
            UISupplePanel._inst.ShowSupplePanel(UISupplePanel._inst.NowShopType);
        }

        //关闭自身窗口
        This_Ga.gameObject.SetActive(false);
        //让游戏运行起来
        if (null != UISupplePanel._inst && !UISupplePanel._inst.This_Ga.activeSelf)
        {
            // This runs only when the shop instance exists and is inactive; if UISupplePanel._inst
            // is null, the time scale is left as it was.
            Time.timeScale = 1;
            if (UIPVEFightPanel._inst)
            {
                UIPVEFightPanel._inst.BtnReturnMenu.gameObject.SetActive(true);
                
            }
        }
        if (UIMainMenuPanel._inst)
        {
            UIMainMenuPanel._inst.RefreshShowPlayerData();
        }
    }
    /// <summary>
    /// 显示获得奖励
    /// </summary>
    /// <param name="number"></param>
    /// <param name="shopType"></param>
    public void ShowInComePanel(int number, ShopType shopType, int level = 1)
    {
        transform.SetAsLastSibling();
        This_Ga.gameObject.SetActive(true);
        switch (shopType)
        {
            case ShopType.金币:
                // level is 1-based: level 1 reads index 0, and a level of 0 or beyond the list
                // length throws; the default case keeps the previous sprite.
                ImgIcon.sprite = UIManager._inst.SpriteList_Coin[level - 1];
                break;
            case ShopType.钻石:
                ImgIcon.sprite = UIManager._inst.SpriteList_Diamond[level - 1];
                break;
            case ShopType.体力:
                ImgIcon.sprite = UIManager._inst.SpriteList_Live[level - 1];
                break;
            case ShopType.箭:
                ImgIcon.sprite = UIManager._inst.SpriteList_Arrow[level - 1];
                break;
            case ShopType.时间:
                ImgIcon.sprite = UIManager._inst.SpriteList_Time[level - 1];
                break;
            default:
                break;
        }

        Txt_Number.text = "" + number;
        // Runs after the sprite is assigned, so the Image takes the new sprite's own pixel size.
        ImgIcon.SetNativeSize();
        // Resets ImgBG to full scale and stops its tweens, so a reopened popup does not resume a
        // half-finished scale animation.
        This_Ga.transform.Find("ImgBG").transform.localScale = Vector3.one;
        This_Ga.transform.Find("ImgBG").transform.DOKill();

    }

    void Update()
    {

    }
}
