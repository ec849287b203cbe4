/*
 * Runs an equipment shop screen where the player browses, buys and equips bows, arrows and sights
 * drawn from the BowC, ArrowC and AimC dictionaries. ShowEquipmentPanel creates one shared button
 * per dictionary entry, named by its key, the first time it runs. ShowBtnList then filters them by
 * moving each button between a hidden holder and the visible grid. Selecting a button through
 * EP_BtnBowClick records the inspected key per type, fills the stat readout and chooses between
 * Buy, Use and Using. EP_BtnClick writes purchases and choices through SaveManager. Marks on
 * buttons are shown or hidden by scaling them to one or zero, and CheckNowBtnList reads those
 * scales back to decide what to select.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton-style panel; Awake publishes the instance in _inst and localizes labels, and Start
/// wires the tab, cost and OK listeners.
/// </summary>
public class UIEquipmentPanel : UIBase
{
	public bool mIsShow;

	public static UIEquipmentPanel _inst;

	/// <summary>
	/// Root of the panel; ShowEquipmentPanel activates it and Start rescales its ImgBG child.
	/// </summary>
	public GameObject EquipmentPanel;

	/// <summary>
	/// Use, Using and Buy are toggled together by EP_BtnBowClick and EP_BtnClick, so that for the
	/// inspected item at most one of them is visible.
	/// </summary>
	public GameObject EP_BtnUse;

	public GameObject EP_ImgUsing;

	public GameObject EP_BtnBuy;

	public GameObject EP_ImgMessageBG;

	public Text EP_EquipmentName;

	//Bow
	public GameObject Ga_Des_Poundage;

	public GameObject Ga_Des_OpenBowSpeed;

	//arrow
	public GameObject Ga_Des_WindCost;

	//AimC
	public GameObject Ga_Des_AimDistance;

	/// <summary>
	/// Two stat rows; bows show both, while arrows and sights show only the first.
	/// </summary>
	public GameObject Ga_NewData1;

	public GameObject Ga_NewData2;

	public Text Txt_NewDataName1;
	public Text Txt_NewDataName2;

	/// <summary>
	/// Stat bars whose right offset is set from the stat value in EP_BtnBowClick.
	/// </summary>
	public RectTransform RT_NewDataLine1;

	public RectTransform RT_NewDataLine2;

	public Text Txt_NewData1;

	public Text Txt_NewData2;

	public Image BtnBow;

	public Image BtnArrow;

	public Image BtnAim;

	public GameObject BtnCoin;
	public GameObject BtnDiamond;
	public GameObject BtnOwned;

	/// <summary>
	/// Tabs are given the same On sprite in every case; selection is shown by alpha and text color
	/// instead.
	/// </summary>
	public Sprite EP_Sprite_BtnOn;

	public Sprite EP_Sprite_BtnOff;

	public Sprite EP_Sprite_Coin;
	public Sprite EP_Sprite_Diamond;

	public GameObject BowPrefab;

	public GameObject BowGrid;

	public GameObject BowSV;

	/// <summary>
	/// Holding parent for item buttons filtered out of the grid; it is deactivated in
	/// ShowEquipmentPanel, so buttons parked here are not shown.
	/// </summary>
	public GameObject Ga_WaitBtnList;

	public Text EP_TxtMessage;

	public GameObject EP_BtnOK;

	/// <summary>
	/// Current category tab; it decides which NowLook value Use and Buy act on and which buttons
	/// ShowBtnList puts in the grid.
	/// </summary>
	public EquipmentType ShopEquipmentType;

	/// <summary>
	/// Current price tab; Owned switches filtering to unlocked items, and Diamond makes Buy charge
	/// diamonds instead of coins.
	/// </summary>
	public EquipmentCostType ShopEquipmentCostType;

	public ScrollRect scroll;

	/// <summary>
	/// Every item button for all three categories, created once; each name is the decimal
	/// dictionary key, which ShowBtnList and EP_BtnBowClick parse back with int.Parse.
	/// </summary>
	public List<GameObject> BtnBowList = new List<GameObject>();

	public Text mTBow;
	public Text mTArrow;
	public Text mTBowSight;
	public Text mTStandard;
	public Text mTPremium;
	public Text mTOwned;
	public Text mTUsing;
	public Text mTZoomIn;
	public Text mTDrawSpeed;
	public Text mTResistWind;
	public Text mTUse;
	public Text mTBuy;
	public Text mTPower;
	public Text mTConfirm;

	/// <summary>
	/// Button currently highlighted with ImgBGUsed; Use and Buy apply their visual changes to it.
	/// </summary>
	public GameObject NowClickBowBtn;

	/// <summary>
	/// Button carrying the equipped mark for the current category; Use and Buy zero its ImgUsed
	/// before moving the mark, and CheckNowBtnList reassigns it.
	/// </summary>
	public GameObject NowChooseBowBtn;

	/// <summary>
	/// Key of the item being inspected in each category; these are reset to the saved choices by
	/// ShowEquipmentPanel and updated by EP_BtnBowClick.
	/// </summary>
	private int NowLookBow;

	private int NowLookArrow;

	private int NowLookAim;

	private void Awake()
	{
		// Set in Awake so that other scripts can reach the panel through _inst before any Start
		// runs.
		_inst = this;
		InitText();
	}

	/// <summary>
	/// Lets callers enable or disable dragging of the item list.
	/// </summary>
	public override void SetScrollRect(bool state){
		scroll.enabled = state;
	}
	/// <summary>
	/// Fills every static label with its localized text once, at Awake.
	/// </summary>
	private void InitText()
	{
		mTBow.text = StrUtil.GetText("BOW");
		mTArrow.text = StrUtil.GetText("ARROW");
		mTBowSight.text = StrUtil.GetText("BOW SIGHT");
		mTStandard.text = StrUtil.GetText("STANDARD");
		mTPremium.text = StrUtil.GetText("PREMIUM");
		mTOwned.text = StrUtil.GetText("OWNED");
		mTUsing.text = StrUtil.GetText("USING");
		mTZoomIn.text = StrUtil.GetText("Zoom In");
		mTDrawSpeed.text = StrUtil.GetText("Draw Speed");
		mTResistWind.text = StrUtil.GetText("Resist Wind");
		mTUse.text = StrUtil.GetText("USE");
		mTBuy.text = StrUtil.GetText("BUY");
		mTPower.text = StrUtil.GetText("Power");
		mTConfirm.text = StrUtil.GetText("CONFIRM");
	}

	/// <summary>
	/// Highlights one category tab and sets ShopEquipmentType; it does not rebuild the list, so
	/// callers follow it with ShowEquipmentPanel and ShowBtnList.
	/// </summary>
	private void ChangeShopType(EquipmentType equipmentType)
	{
		ShopEquipmentType = equipmentType;
		// Use and Buy clear the used mark of NowChooseBowBtn, so it must be this type's equipped button.
		int nowChoose = equipmentType == EquipmentType.Bow ? SaveManager._inst.playerData.NowChooseBow : (equipmentType == EquipmentType.Arrow ? SaveManager._inst.playerData.NowChooseArrow : SaveManager._inst.playerData.NowChooseAim);
		// Find returns null when no button has that name, as on the very first open before any
		// button exists; ShowBtnBowList assigns it again later in that case.
		NowChooseBowBtn = BtnBowList.Find(btn => btn.name == nowChoose.ToString());
		// All three tabs are reset to transparent with grey text first, then only the chosen one
		// is made opaque with white text.
		BtnBow.sprite = EP_Sprite_BtnOn;
		BtnArrow.sprite = EP_Sprite_BtnOn;
		BtnAim.sprite = EP_Sprite_BtnOn;
		BtnBow.color = new Color(1f, 1f, 1f, 0f);
		BtnArrow.color = new Color(1f, 1f, 1f, 0f);
		BtnAim.color = new Color(1f, 1f, 1f, 0f);
		BtnBow.transform.Find("Txt_Des").GetComponent<Text>().color = new Color(78f / 255f, 78f / 255f, 78f / 255f, 1);
		BtnArrow.transform.Find("Txt_Des").GetComponent<Text>().color = new Color(78f / 255f, 78f / 255f, 78f / 255f, 1);
		BtnAim.transform.Find("Txt_Des").GetComponent<Text>().color = new Color(78f / 255f, 78f / 255f, 78f / 255f, 1);
		BtnBow.transform.Find("Txt_Des").transform.localScale = Vector3.one;
		BtnArrow.transform.Find("Txt_Des").transform.localScale = Vector3.one;
		BtnAim.transform.Find("Txt_Des").transform.localScale = Vector3.one;
		// Multiplier of one, so the chosen tab's text keeps its normal scale.
		int ScaleChange = 1;
		if (equipmentType == EquipmentType.Bow)
		{
			BtnBow.transform.Find("Txt_Des").transform.localScale = Vector3.one * ScaleChange;
			BtnBow.transform.Find("Txt_Des").GetComponent<Text>().color = Color.white;
			BtnBow.sprite = EP_Sprite_BtnOn;
			BtnBow.color = new Color(1f, 1f, 1f, 1f);
		}
		else if (equipmentType == EquipmentType.Arrow)
		{
			BtnArrow.transform.Find("Txt_Des").transform.localScale = Vector3.one * ScaleChange;
			BtnArrow.transform.Find("Txt_Des").GetComponent<Text>().color = Color.white;
			BtnArrow.sprite = EP_Sprite_BtnOn;
			BtnArrow.color = new Color(1f, 1f, 1f, 1f);
		}
		else if (equipmentType == EquipmentType.OpticalSight)
		{
			BtnAim.transform.Find("Txt_Des").transform.localScale = Vector3.one * ScaleChange;
			BtnAim.transform.Find("Txt_Des").GetComponent<Text>().color = Color.white;
			BtnAim.sprite = EP_Sprite_BtnOn;
			BtnAim.color = new Color(1f, 1f, 1f, 1f);
		}
	}

	/// <summary>
	/// Maps a click on one of the three price tabs to its cost type; other objects are ignored.
	/// </summary>
	private void BtnCostTypeClick(GameObject ga)
	{
		if (ga == BtnCoin.gameObject)
		{
			ChangeShopCostType(EquipmentCostType.Coin);
		}
		else if (ga == BtnDiamond.gameObject)
		{
			ChangeShopCostType(EquipmentCostType.Diamond);
		}
		else if (ga == BtnOwned.gameObject)
		{
			ChangeShopCostType(EquipmentCostType.Owned);
		}
	}
	/// <summary>
	/// Sets the price tab, shows the ImgChoose marker only on the chosen tab, and re-filters the
	/// grid immediately through ShowBtnList.
	/// </summary>
	private void ChangeShopCostType(EquipmentCostType equipmentCostType)
	{
		ShopEquipmentCostType = equipmentCostType;
		BtnCoin.transform.Find("ImgChoose").gameObject.SetActive(equipmentCostType == EquipmentCostType.Coin);
		BtnDiamond.transform.Find("ImgChoose").gameObject.SetActive(equipmentCostType == EquipmentCostType.Diamond);
		BtnOwned.transform.Find("ImgChoose").gameObject.SetActive(equipmentCostType == EquipmentCostType.Owned);

		// Each tab text gets its own fixed color whatever the selection, so only ImgChoose marks
		// the active tab.
		BtnCoin.transform.Find("Txt_Des").GetComponent<Text>().color = new Color(66f/255f, 47f/255f, 81f / 255f, 1);
		BtnDiamond.transform.Find("Txt_Des").GetComponent<Text>().color = new Color(93f/255f, 59f/255f, 11f /255f, 1);
		BtnOwned.transform.Find("Txt_Des").GetComponent<Text>().color = new Color(77f/255f, 80f/255f, 83f/255f, 1);

		ShowBtnList();
	}

	/// <summary>
	/// Entry point for opening the shop, which always starts on the Coin and Bow tabs. The cost tab
	/// is set first, and its ShowBtnList pass may run before any button exists. ShowEquipmentPanel
	/// then builds or refreshes the buttons, and the final ShowBtnList places them for the chosen
	/// tabs.
	/// </summary>
	public void OpenEquipmentPanel()
	{
		ChangeShopCostType(EquipmentCostType.Coin);
		BowSV.gameObject.SetActive(true);
		ChangeShopType(EquipmentType.Bow);
		ShowEquipmentPanel();
		ShowBtnList();
	}

	/// <summary>
	/// Changing category always resets the price tab to Coin. The cost change filters with the old
	/// category, so the ShowBtnList at the end is what gives the grid its final contents.
	/// </summary>
	private void BtnShopTypeClick(GameObject ga)
	{
		BowSV.gameObject.SetActive(true);
		if (ga == BtnBow.gameObject)
		{
			ChangeShopCostType(EquipmentCostType.Coin);
			ChangeShopType(EquipmentType.Bow);
			ShowEquipmentPanel();
		}
		else if (ga == BtnArrow.gameObject)
		{
			ChangeShopCostType(EquipmentCostType.Coin);
			ChangeShopType(EquipmentType.Arrow);
			ShowEquipmentPanel();
		}
		else if (ga == BtnAim.gameObject)
		{
			ChangeShopCostType(EquipmentCostType.Coin);
			ChangeShopType(EquipmentType.OpticalSight);
			ShowEquipmentPanel();
		}
		ShowBtnList();
	}

	/// <summary>
	/// Rebuilds the visible grid from scratch: each button is first parked in the hidden holder,
	/// and then only matching ones are moved into BowGrid.
	/// </summary>
	private void ShowBtnList()
	{
		for (int i = 0; i < BtnBowList.Count; i++)
		{
			BtnBowList[i].transform.SetParent(Ga_WaitBtnList.transform);
			// The category comes from which dictionary holds the key, with bows checked first,
			// then arrows, then sights. A key found in none keeps the Arrow and Coin defaults.
			int key = int.Parse(BtnBowList[i].name);
			EquipmentType type = EquipmentType.Arrow;
			EquipmentCostType costType = EquipmentCostType.Coin;
			if (BowC.mBows.ContainsKey(key))
			{
				type = EquipmentType.Bow;
				// Cost type follows the same rule as the price label: a positive gold price means
				// Coin, otherwise Diamond. For example, goldPrice 0 with diamondPrice 50 is listed
				// under Diamond.
				if (BowC.mBows[key].goldPrice > 0)
				{
					costType = EquipmentCostType.Coin;
				}
				else
				{
					costType = EquipmentCostType.Diamond;
				}
			}
			else if (ArrowC.mArrows.ContainsKey(key))
			{
				type = EquipmentType.Arrow;
				if (ArrowC.mArrows[key].goldPrice > 0)
				{
					costType = EquipmentCostType.Coin;
				}
				else
				{
					costType = EquipmentCostType.Diamond;
				}
			}
			else if (AimC.mAimc.ContainsKey(key))
			{
				type = EquipmentType.OpticalSight;
				if (AimC.mAimc[key].goldPrice > 0)
				{
					costType = EquipmentCostType.Coin;
				}
				else
				{
					costType = EquipmentCostType.Diamond;
				}
			}
			// On the Owned tab price is ignored, and a button of the current category is shown
			// only if its key is in the unlock list.
			if (ShopEquipmentCostType == EquipmentCostType.Owned)
			{
				if (type == ShopEquipmentType)
				{
					for (int j = 0; j < SaveManager._inst.playerData.UnlockEquipmentList.Count; j++)
					{
						if (SaveManager._inst.playerData.UnlockEquipmentList[j] == int.Parse(BtnBowList[i].name))
						{
							BtnBowList[i].transform.SetParent(BowGrid.transform);
							break;
						}
					}
				}
			}
			else if (type == ShopEquipmentType && costType == ShopEquipmentCostType)
			{
				BtnBowList[i].transform.SetParent(BowGrid.transform);
			}
			// Re-parenting can change the local transform, so position and scale are reset so the
			// grid layout starts from a clean state.
			BtnBowList[i].transform.localPosition = Vector3.zero;
			BtnBowList[i].transform.localScale = Vector3.one;
		}

		// After filtering, something in the grid is selected so that the detail area matches the
		// new list.
		CheckNowBtnList(); 
	}

	/// <summary>
	/// Picks which visible grid button to select, in priority order: first the one carrying the
	/// equipped mark, then the first owned one, then simply the first one. If the grid is empty,
	/// nothing is selected and NowClickBowBtn keeps its old value.
	/// </summary>
	private void CheckNowBtnList()
	{
		// GetComponentsInChildren returns the grid itself and deeper descendants too, so each pass
		// keeps only active direct children of BowGrid.
		Transform[] childs = BowGrid.transform.GetComponentsInChildren<Transform>();
		for (int i = 0; i < childs.Length; i++)
		{
			// A mark counts only if its object is active and its scale is one, because
			// ShowBtnBowList and EP_BtnClick hide marks by zeroing their scale.
			if (childs[i].gameObject.activeSelf && childs[i].transform.parent == BowGrid.transform && childs[i].transform.Find("ImgUsed").gameObject.activeSelf && childs[i].transform.Find("ImgUsed").transform.localScale == Vector3.one)
			{
				NowChooseBowBtn = childs[i].gameObject;
				EP_BtnBowClick(childs[i].gameObject);
				return;
			}
		}
		for (int i = 0; i < childs.Length; i++)
		{
			if (childs[i].gameObject.activeSelf && childs[i].transform.parent == BowGrid.transform && childs[i].transform.Find("ImgUnlock").gameObject.activeSelf && childs[i].transform.Find("ImgUnlock").transform.localScale == Vector3.one)
			{
				EP_BtnBowClick(childs[i].gameObject);
				return;
			}
		}
		for (int i = 0; i < childs.Length; i++)
		{
			if (childs[i].gameObject.activeSelf && childs[i].transform.parent == BowGrid.transform)
			{
				EP_BtnBowClick(childs[i].gameObject);
				return;
			}
		}
	}

	/// <summary>
	/// Shows the panel, resets the inspected keys to the saved choices, creates all buttons on
	/// first use, and selects the saved item of the current category. Its selection may be replaced
	/// by the ShowBtnList that callers run next.
	/// </summary>
	private void ShowEquipmentPanel()
	{
		Ga_WaitBtnList.gameObject.SetActive(false);
		EquipmentPanel.gameObject.SetActive(true);
		NowLookBow = SaveManager._inst.playerData.NowChooseBow;
		NowLookArrow = SaveManager._inst.playerData.NowChooseArrow;
		NowLookAim = SaveManager._inst.playerData.NowChooseAim;
		// An empty list means first use; the Use and Buy listeners are also hooked here, so this
		// happens only once.
		if (BtnBowList.Count == 0)
		{
			EventTriggerListener.Get(EP_BtnUse.gameObject).onClick = EP_BtnClick;
			EventTriggerListener.Get(EP_BtnBuy.gameObject).onClick = EP_BtnClick;
			foreach (KeyValuePair<int, BowData> item in BowC.mBows)
			{
				// Each entry gets its own copy of the shared prefab, named by its key and parked
				// in the hidden holder until ShowBtnList places it.
				GameObject go = Instantiate(BowPrefab);
				go.name = item.Key.ToString();
				go.gameObject.SetActive(true);
				go.transform.SetParent(Ga_WaitBtnList.transform);
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				go.transform.Find("TxtUnlock").GetComponent<Text>().text = StrUtil.GetText("OWNED");
				go.transform.Find("ImgBowIcon").GetComponent<Image>().sprite = PoolManager.Instance.GetSprite("Equip_G", item.Value.prefabName);
				// The price label shows the gold price when it is positive, otherwise the diamond
				// price with the diamond icon, matching the rule used for filtering and buying.
				if (item.Value.goldPrice > 0)
				{
					go.transform.Find("ImgMoney/TxtMoney").GetComponent<Text>().text = item.Value.goldPrice.ToString();
					go.transform.Find("ImgMoney").GetComponent<Image>().sprite = EP_Sprite_Coin;
				}
				else
				{
					go.transform.Find("ImgMoney/TxtMoney").GetComponent<Text>().text = item.Value.diamondPrice.ToString();
					go.transform.Find("ImgMoney").GetComponent<Image>().sprite = EP_Sprite_Diamond;
				}
				// btn is declared inside the loop, so each listener captures its own button and
				// passes that button to EP_BtnBowClick.
				Button btn = go.transform.GetComponent<Button>();
				btn.onClick.RemoveAllListeners();
				btn.onClick.AddListener(delegate
				{
					EP_BtnBowClick(btn.transform.gameObject);
				});
				BtnBowList.Add(go);
			}
			foreach (KeyValuePair<int, ArrowData> arrowItem in ArrowC.mArrows)
			{
				GameObject go = Instantiate(BowPrefab);
				go.name = arrowItem.Key.ToString();
				go.gameObject.SetActive(true);
				go.transform.SetParent(Ga_WaitBtnList.transform);
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				go.transform.Find("ImgBowIcon").GetComponent<Image>().sprite = PoolManager.Instance.GetSprite("Equip_J", arrowItem.Value.prefabName);
				if (arrowItem.Value.goldPrice > 0)
				{
					go.transform.Find("ImgMoney/TxtMoney").GetComponent<Text>().text = arrowItem.Value.goldPrice.ToString();
					go.transform.Find("ImgMoney").GetComponent<Image>().sprite = EP_Sprite_Coin;
				}
				else
				{
					go.transform.Find("ImgMoney/TxtMoney").GetComponent<Text>().text = arrowItem.Value.diamondPrice.ToString();
					go.transform.Find("ImgMoney").GetComponent<Image>().sprite = EP_Sprite_Diamond;
				}
				Button btn = go.transform.GetComponent<Button>();
				btn.onClick.RemoveAllListeners();
				btn.onClick.AddListener(delegate
				{
					EP_BtnBowClick(btn.transform.gameObject);
				});
				BtnBowList.Add(go);
			}
			foreach (KeyValuePair<int, AimData> aimItem in AimC.mAimc)
			{
				GameObject go = Instantiate(BowPrefab);
				go.name = aimItem.Key.ToString();
				go.gameObject.SetActive(true);
				go.transform.SetParent(Ga_WaitBtnList.transform);
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				go.transform.Find("ImgBowIcon").GetComponent<Image>().sprite = PoolManager.Instance.GetSprite("Equip_M", aimItem.Value.prefabName);
				if (aimItem.Value.goldPrice > 0)
				{
					go.transform.Find("ImgMoney/TxtMoney").GetComponent<Text>().text = aimItem.Value.goldPrice.ToString();
					go.transform.Find("ImgMoney").GetComponent<Image>().sprite = EP_Sprite_Coin;
				}
				else
				{
					go.transform.Find("ImgMoney/TxtMoney").GetComponent<Text>().text = aimItem.Value.diamondPrice.ToString();
					go.transform.Find("ImgMoney").GetComponent<Image>().sprite = EP_Sprite_Diamond;
				}
				Button btn = go.transform.GetComponent<Button>();
				btn.onClick.RemoveAllListeners();
				btn.onClick.AddListener(delegate
				{
					EP_BtnBowClick(btn.transform.gameObject);
				});
				BtnBowList.Add(go);
			}
			// Applies the owned, equipped and inspected marks from saved data to the newly created
			// buttons.
			ShowBtnBowList();
		}
		// Selects the button whose name matches the saved choice for the current category.
		// EP_BtnBowClick then fills the stats and the Use, Buy and Using state.
		if (ShopEquipmentType == EquipmentType.Bow)
		{
			for (int i = 0; i < BtnBowList.Count; i++)
			{
				if (BtnBowList[i].name.Equals(NowLookBow.ToString()))
				{
					EP_BtnBowClick(BtnBowList[i].gameObject);
				}
			}
			return;
		}
		if (ShopEquipmentType == EquipmentType.Arrow)
		{
			for (int j = 0; j < BtnBowList.Count; j++)
			{
				if (BtnBowList[j].name.Equals(NowLookArrow.ToString()))
				{
					EP_BtnBowClick(BtnBowList[j].gameObject);
				}
			}
			return;
		}
		if (ShopEquipmentType == EquipmentType.OpticalSight)
		{
			for (int k = 0; k < BtnBowList.Count; k++)
			{
				if (BtnBowList[k].name.Equals(NowLookAim.ToString()))
				{
					EP_BtnBowClick(BtnBowList[k].gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Shared handler for the Use, Buy and message OK buttons, told apart by the clicked object.
	/// </summary>
	private void EP_BtnClick(GameObject ga)
	{
		if (ga == EP_BtnUse.gameObject)
		{
			AudioManager._inst.CreateAudio(AudioEnum.按钮音效4);
			// Use saves the inspected key of the current category as its equipped item, then moves
			// the equipped mark from NowChooseBowBtn to the clicked button.
			if (ShopEquipmentType == EquipmentType.Bow)
			{
				SaveManager._inst.SetPlayerNowChooseBow(NowLookBow);
			}
			else if (ShopEquipmentType == EquipmentType.Arrow)
			{
				SaveManager._inst.SetPlayerNowChooseArrow(NowLookArrow);
			}
			else if (ShopEquipmentType == EquipmentType.OpticalSight)
			{
				SaveManager._inst.SetPlayerNowChooseAim(NowLookAim);
			}
			NowClickBowBtn.transform.Find("ImgUsed").transform.localScale = Vector3.one;
			EP_BtnUse.gameObject.SetActive(false);
			EP_ImgUsing.gameObject.SetActive(true);

			if (NowChooseBowBtn != null)
			{
				NowChooseBowBtn.transform.Find("ImgUsed").transform.localScale = Vector3.zero;
			}
			NowChooseBowBtn = NowClickBowBtn;
		}
		else if (ga == EP_BtnBuy.gameObject)
		{
			// Price is chosen by the same gold-first rule as the label. The balance checked is
			// diamonds only on the Diamond tab, and coins otherwise. For example, goldPrice 0,
			// diamondPrice 50 on the Diamond tab with 60 diamonds succeeds and leaves 10.
			int needgold = 0;
			if (ShopEquipmentType == EquipmentType.Bow)
			{
				needgold = ((BowC.mBows[NowLookBow].goldPrice > 0) ? BowC.mBows[NowLookBow].goldPrice : BowC.mBows[NowLookBow].diamondPrice);
			}
			else if (ShopEquipmentType == EquipmentType.Arrow)
			{
				needgold = ((ArrowC.mArrows[NowLookArrow].goldPrice > 0) ? ArrowC.mArrows[NowLookArrow].goldPrice : ArrowC.mArrows[NowLookArrow].diamondPrice);
			}
			else if (ShopEquipmentType == EquipmentType.OpticalSight)
			{
				needgold = ((AimC.mAimc[NowLookAim].goldPrice > 0) ? AimC.mAimc[(NowLookAim)].goldPrice : AimC.mAimc[NowLookAim].diamondPrice);
			}

			if ((ShopEquipmentCostType == EquipmentCostType.Diamond ? SaveManager._inst.playerData.PlayerDiamond : SaveManager._inst.playerData.PlayerMoney) >= needgold)
			{
				AudioManager._inst.CreateAudio(AudioEnum.购买音效);
				ShowMessage(StrUtil.GetText("Purchase Completed"));
				// A successful purchase reports the item, unlocks it and equips it straight away,
				// and only then deducts the price.
				if (ShopEquipmentType == EquipmentType.Bow)
				{
					StatServer.Instance.BuyEquip(NowLookBow);
					SaveManager._inst.UnlockEquipment(NowLookBow);
					SaveManager._inst.SetPlayerNowChooseBow(NowLookBow);
				}
				else if (ShopEquipmentType == EquipmentType.Arrow)
				{
					StatServer.Instance.BuyEquip(NowLookArrow);
					SaveManager._inst.UnlockEquipment(NowLookArrow);
					SaveManager._inst.SetPlayerNowChooseArrow(NowLookArrow);
				}
				else if (ShopEquipmentType == EquipmentType.OpticalSight)
				{
					StatServer.Instance.BuyEquip(NowLookAim);
					SaveManager._inst.UnlockEquipment(NowLookAim);
					SaveManager._inst.SetPlayerNowChooseAim(NowLookAim);
				}

				if (ShopEquipmentCostType == EquipmentCostType.Diamond)
				{
					SaveManager._inst.SetPlayerDiamond(SaveManager._inst.playerData.PlayerDiamond - needgold);
				}
				else
				{
					SaveManager._inst.SetPlayerMoney(SaveManager._inst.playerData.PlayerMoney - needgold);
				}
				// Clears the old equipped mark, then switches the clicked button's marks to owned
				// and equipped, with the price hidden.
				if (NowChooseBowBtn)
				{
					NowChooseBowBtn.transform.Find("ImgUsed").transform.localScale = Vector3.zero;
				}
				NowClickBowBtn.transform.Find("ImgUsed").transform.localScale = Vector3.one;
				EP_BtnUse.gameObject.SetActive(false);
				EP_BtnBuy.gameObject.SetActive(false);
				EP_ImgUsing.gameObject.SetActive(true);
				NowClickBowBtn.transform.Find("ImgMoney/TxtMoney").transform.localScale = Vector3.zero;
				NowClickBowBtn.transform.Find("ImgMoney").transform.localScale = Vector3.zero;
				NowClickBowBtn.transform.Find("TxtUnlock").transform.localScale = Vector3.one;
				NowClickBowBtn.transform.Find("ImgUnlock").transform.localScale = Vector3.one;
				NowClickBowBtn.transform.Find("ImgUsed").transform.localScale = Vector3.one;
				NowClickBowBtn.transform.Find("ImgBGUsed").transform.localScale = Vector3.one;
				// Re-selection finds the newly marked button first. It sets NowChooseBowBtn to it
				// and refreshes the Use, Buy and Using state through EP_BtnBowClick.
				CheckNowBtnList();
			}
			else
			{
				// When the balance is too low nothing is charged or changed; only a message naming
				// the currency of the current tab is shown.
				AudioManager._inst.CreateAudio(AudioEnum.按钮音效1);
				if (ShopEquipmentCostType == EquipmentCostType.Diamond)
				{
					ShowMessage(StrUtil.GetText("No enough diamonds"));
				}
				else
				{
					ShowMessage(StrUtil.GetText("No enough coins"));
				}
			}
		}
		else if (ga == EP_BtnOK.gameObject)
		{
			// OK only closes the message box opened by ShowMessage.
			AudioManager._inst.CreateAudio(AudioEnum.按钮音效3);
			EP_ImgMessageBG.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Selects an item button: it moves the ImgBGUsed highlight, records the key as inspected for
	/// the current category, and fills the name, stats and 3D preview. It also chooses among Buy,
	/// Use and Using, and plays the click sound even when called from code.
	/// </summary>
	private void EP_BtnBowClick(GameObject ga)
	{
		AudioManager._inst.CreateAudio(AudioEnum.按钮音效4);
		// Button names are plain keys, so the Replace leaves them unchanged and int.Parse yields
		// the dictionary key.
		int i = int.Parse(ga.gameObject.name.Replace("BtnBow", string.Empty));
		if (NowClickBowBtn != null)
		{
			NowClickBowBtn.transform.Find("ImgBGUsed").transform.localScale = Vector3.zero;
		}
		NowClickBowBtn = ga;
		NowClickBowBtn.transform.Find("ImgBGUsed").transform.localScale = Vector3.one;
		// Defaults to Buy; owned items hide it, and then show Using if equipped or Use if not.
		EP_BtnBuy.gameObject.SetActive(true);
		EP_ImgUsing.gameObject.SetActive(false);
		EP_BtnUse.gameObject.SetActive(false);
		bool hasUnlock = false;
		for (int j = 0; j < SaveManager._inst.playerData.UnlockEquipmentList.Count; j++)
		{
			if (SaveManager._inst.playerData.UnlockEquipmentList[j] == i)
			{
				EP_BtnBuy.gameObject.SetActive(false);
				hasUnlock = true;
				break;
			}
		}
		if (ShopEquipmentType == EquipmentType.Bow)
		{
			NowLookBow = i;
			EP_EquipmentName.text = StrUtil.GetText(BowC.mBows[i].name);
			Ga_NewData1.gameObject.SetActive(true);
			Ga_NewData2.gameObject.SetActive(true);
			Txt_NewDataName1.text = StrUtil.GetText("Power");
			Txt_NewDataName2.text = StrUtil.GetText("Draw Speed");
			Txt_NewData1.text = string.Format("+{0}%", BowC.mBows[i].power);
			Txt_NewData2.text = string.Format("+{0}%", BowC.mBows[i].speed - 100);
			// Bar width is the value scaled by 450/300, added to a base right offset of -410. For
			// example, power 150 gives 225, so offsetMax.x is -185, and a value of 300 gives +40.
			float power = (float)BowC.mBows[i].power / 300f * 450f;
			RT_NewDataLine1.offsetMax = new Vector2(-410f + power, RT_NewDataLine1.offsetMax.y);
			// Draw speed is shown as the amount over 100. For example, speed 160 gives the text
			// +60% and a bar of 90, so offsetMax.x is -320.
			float speed = (float)(BowC.mBows[i].speed - 100) / 300f * 450f;
			RT_NewDataLine2.offsetMax = new Vector2(-410f + speed, RT_NewDataLine2.offsetMax.y);

			// The same preview call is used for bows, arrows and sights, each passing its own
			// prefab name.
			RawImageFor3DBow._inst.Set3DBow(BowC.mBows[i].prefabName);
			if (hasUnlock)
			{
				if (SaveManager._inst.playerData.NowChooseBow == i)
				{
					EP_ImgUsing.gameObject.SetActive(true);
				}
				else
				{
					EP_BtnUse.gameObject.SetActive(true);
				}
			}
		}
		else if (ShopEquipmentType == EquipmentType.Arrow)
		{
			NowLookArrow = i;
			EP_EquipmentName.text = StrUtil.GetText(ArrowC.mArrows[i].name);
			Ga_NewData1.gameObject.SetActive(true);
			Ga_NewData2.gameObject.SetActive(false);
			Txt_NewDataName1.text = StrUtil.GetText("Resist Wind");
			Txt_NewData1.text = string.Format("+{0}%", ArrowC.mArrows[i].windResist);
			float windResist = (float)ArrowC.mArrows[i].windResist / 300f * 450f;
			RT_NewDataLine1.offsetMax = new Vector2(-410f + windResist, RT_NewDataLine1.offsetMax.y);
			
			RawImageFor3DBow._inst.Set3DBow(ArrowC.mArrows[i].prefabName);
			if (hasUnlock)
			{
				if (SaveManager._inst.playerData.NowChooseArrow == i)
				{
					EP_ImgUsing.gameObject.SetActive(true);
				}
				else
				{
					EP_BtnUse.gameObject.SetActive(true);
				}
			}
		}
		else if (ShopEquipmentType == EquipmentType.OpticalSight)
		{
			NowLookAim = i;
			EP_EquipmentName.text = StrUtil.GetText(AimC.mAimc[i].name);
			Ga_NewData1.gameObject.SetActive(true);
			Ga_NewData2.gameObject.SetActive(false);
			Txt_NewDataName1.text = StrUtil.GetText("Zoom In");
			Txt_NewData1.text = string.Format("+{0}%", AimC.mAimc[i].distance);
			float distance = (float)AimC.mAimc[i].distance / 300f * 450f;
			RT_NewDataLine1.offsetMax = new Vector2(-410f + distance, RT_NewDataLine1.offsetMax.y);

			RawImageFor3DBow._inst.Set3DBow(AimC.mAimc[i].prefabName);
			if (hasUnlock)
			{
				if (SaveManager._inst.playerData.NowChooseAim == i)
				{
					EP_ImgUsing.gameObject.SetActive(true);
				}
				else
				{
					EP_BtnUse.gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Sets every button's marks from saved data. Owned items show TxtUnlock and ImgUnlock with the
	/// price hidden, and unowned items show the reverse. ImgUsed is shown on the saved choice of
	/// any category, and ImgBGUsed on any inspected key.
	/// </summary>
	private void ShowBtnBowList()
	{
		for (int i = 0; i < BtnBowList.Count; i++)
		{
			// Unity's overloaded equality reports destroyed objects as null, so buttons destroyed
			// elsewhere are skipped.
			if (!(BtnBowList[i].gameObject == null))
			{
				bool hasUnlock = false;
				int key = int.Parse(BtnBowList[i].name);
				for (int j = 0; j < SaveManager._inst.playerData.UnlockEquipmentList.Count; j++)
				{
					if (SaveManager._inst.playerData.UnlockEquipmentList[j] == key)
					{
						hasUnlock = true;
						break;
					}
				}
				BtnBowList[i].transform.Find("ImgUsed").transform.localScale = Vector3.zero;
				if (hasUnlock)
				{
					BtnBowList[i].transform.Find("ImgBGUsed").transform.localScale = Vector3.zero;
					BtnBowList[i].transform.Find("TxtUnlock").transform.localScale = Vector3.one;
					BtnBowList[i].transform.Find("ImgUnlock").transform.localScale = Vector3.one;
					BtnBowList[i].transform.Find("ImgMoney/TxtMoney").transform.localScale = Vector3.zero;
					BtnBowList[i].transform.Find("ImgMoney").transform.localScale = Vector3.zero;
				}
				else
				{
					BtnBowList[i].transform.Find("ImgBGUsed").transform.localScale = Vector3.zero;
					BtnBowList[i].transform.Find("TxtUnlock").transform.localScale = Vector3.zero;
					BtnBowList[i].transform.Find("ImgUnlock").transform.localScale = Vector3.zero;
					BtnBowList[i].transform.Find("ImgMoney/TxtMoney").transform.localScale = Vector3.one;
					BtnBowList[i].transform.Find("ImgMoney").transform.localScale = Vector3.one;
				}
				// The equipped mark is set for all three categories at once, but NowChooseBowBtn
				// is taken only from the current category's saved choice.
				if (key == SaveManager._inst.playerData.NowChooseBow || key == SaveManager._inst.playerData.NowChooseArrow || key == SaveManager._inst.playerData.NowChooseAim)
				{
					BtnBowList[i].transform.Find("ImgUsed").transform.localScale = Vector3.one;
					switch (ShopEquipmentType)
					{
						case EquipmentType.Bow:
							if (key == SaveManager._inst.playerData.NowChooseBow)
							{
								NowChooseBowBtn = BtnBowList[i];
							}
							break;
						case EquipmentType.Arrow:
							if (key == SaveManager._inst.playerData.NowChooseArrow)
							{
								NowChooseBowBtn = BtnBowList[i];
							}
							break;
						case EquipmentType.OpticalSight:
							if (key == SaveManager._inst.playerData.NowChooseAim)
							{
								NowChooseBowBtn = BtnBowList[i];
							}
							break;
					}
				}
				if (key == NowLookBow || key == NowLookArrow || key == NowLookAim)
				{
					BtnBowList[i].transform.Find("ImgBGUsed").transform.localScale = Vector3.one;
				}
			}
		}
	}

	/// <summary>
	/// Opens the modal message box; it stays up until EP_BtnOK is clicked.
	/// </summary>
	public void ShowMessage(string message)
	{
		EP_ImgMessageBG.gameObject.SetActive(true);
		EP_TxtMessage.text = message;
	}

	/// <summary>
	/// Listeners are attached here rather than in Awake. The Use and Buy listeners are attached
	/// later, when ShowEquipmentPanel builds the buttons.
	/// </summary>
	private void Start()
	{
		EventTriggerListener.Get(EP_BtnOK.gameObject).onClick = EP_BtnClick;
		EventTriggerListener.Get(BtnBow.gameObject).onClick = BtnShopTypeClick;
		EventTriggerListener.Get(BtnArrow.gameObject).onClick = BtnShopTypeClick;
		EventTriggerListener.Get(BtnAim.gameObject).onClick = BtnShopTypeClick;

		EventTriggerListener.Get(BtnCoin.gameObject).onClick = BtnCostTypeClick;
		EventTriggerListener.Get(BtnDiamond.gameObject).onClick = BtnCostTypeClick;
		EventTriggerListener.Get(BtnOwned.gameObject).onClick = BtnCostTypeClick;

		// The background scale is the reference ratio divided by the screen's width-to-height
		// ratio, times 1.15, capped at 1. At exactly the reference ratio this gives 1.15, capped
		// to 1. On a screen twice as wide relative to its height it gives 0.5 × 1.15 = 0.575.
		float standard_ratio = 0.56222546f;
		float thisRatio = (float)Screen.width / (float)Screen.height;
		float realScale = standard_ratio / thisRatio;
		EquipmentPanel.transform.Find("ImgBG").transform.localScale = Vector3.one * Mathf.Min(1, realScale * 1.15f);
	}

	private void Update()
	{
	}
}
