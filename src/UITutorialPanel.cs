/*
 * Runs a scripted archery tutorial on top of the fight panel as a state machine over
 * TutorialState. Update polls the player's state and the fight panel's score, then advances by
 * assigning _TutorialState, whose setter turns the overlay widgets on or off for the new step. A
 * shot is judged once the player has passed through WaitForEnd and returned to 进入; a changed score
 * counts as a hit. The two wind steps set the wind, disable the player and wait for a click that
 * tweens the wind widget away before play resumes. The 通过 step, on a click, fades a flash in,
 * records completion, opens the next mission, returns this object to the pool and fades back out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UITutorialPanel : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one other code reaches.
	/// </summary>
	public static UITutorialPanel _inst;
	public Image ImgBG;
	public Image ImgWindBG;
	public GameObject Ga_Top;
	public Text Txt_TopMessage;
	public GameObject Ga_Press;
	public Image ImgHit1;
	public Image ImgHit2;
	public GameObject GaWindMB;
	public GameObject GaWind;
	public Text Txt_Wind;
	public GameObject ImgPass;
	public Text mT1;
	public Text mT2;
	public Text mT3;

	/// <summary>
	/// Resting local position of the wind widget, captured in Start; the wind steps restore it, and
	/// the click checks compare against it.
	/// </summary>
	private Vector3 GaWind_Pos;
	/// <summary>
	/// Latched true when Update sees WaitForEnd and cleared once the shot's return to 进入 is
	/// handled, so each shot is judged only once.
	/// </summary>
	private bool waitForEnd;
	/// <summary>
	/// Score seen at the last hit, starting at 0; a shot counts as a hit only when NowPoint differs
	/// from it.
	/// </summary>
	private int Basic_Point;

	private TutorialState tutorialState;

	/// <summary>
	/// The setter applies the visuals for the new step before storing it, so assigning the current
	/// state again re-applies them.
	/// </summary>
	public TutorialState _TutorialState {
		get {
			return this.tutorialState;
		}
		set {
			if (UIPVEFightPanel._inst) {
				// Runs on every state change: it refills the arrows to 1000 times the maximum and
				// raises all star thresholds to 100000.
				UIPVEFightPanel._inst.NowArrows = 1000 * UIPVEFightPanel._inst.MaxArrows;
				UIPVEFightPanel._inst.Star1_Need = 100000;
				UIPVEFightPanel._inst.Star2_Need = 100000;
				UIPVEFightPanel._inst.Star3_Need = 100000;
			}

			switch (value) {
				case TutorialState.初始:
					this.Ga_Top.gameObject.SetActive(true);
					this.Txt_TopMessage.text = StrUtil.GetText("Hi there!") + "\n" + StrUtil.GetText("Let's learn how to shoot an arrow");
					break;
				case TutorialState.准备点击:
					this.Ga_Top.gameObject.SetActive(true);
					this.Txt_TopMessage.text = StrUtil.GetText("Hi there!") + "\n" + StrUtil.GetText("Let's learn how to shoot an arrow");
					this.Ga_Press.gameObject.SetActive(true);
					break;
				case TutorialState.瞄准:
					this.Ga_Top.gameObject.SetActive(true);
					this.Txt_TopMessage.text = StrUtil.GetText("Release!");
					this.Ga_Press.gameObject.SetActive(false);
					break;
				case TutorialState.显示风量1:
					this.Ga_Top.gameObject.SetActive(false);
					this.ImgWindBG.gameObject.SetActive(true);
					this.Txt_Wind.gameObject.SetActive(true);
					this.GaWind.transform.localPosition = this.GaWind_Pos;
					this.GaWind.transform.localScale = Vector3.one;
					this.GaWind.gameObject.SetActive(true);
					_GameManager._inst.player.SetWind(15, 270);
					this.GaWind.transform.Find("WindJD").transform.localEulerAngles = new Vector3(0, 0, -Player._inst.WindJD);
					// Splits WindPower into tens and units with a dot, so a WindPower of 15 reads
					// as "1.5".
					this.GaWind.transform.Find("Txt_WindForce").transform.GetComponent<Text>().text = "" + (int)(Player._inst.WindPower / 10) + "." + (Player._inst.WindPower % 10);
					// The player stays disabled until the wind widget's click tween finishes and
					// re-enables it.
					_GameManager._inst.player.enabled = false;
					break;
				case TutorialState.第一箭:
					this.Ga_Top.gameObject.SetActive(true);
					this.Txt_TopMessage.text = StrUtil.GetText("Hit the target twice");
					this.ImgHit1.gameObject.SetActive(true);
					this.ImgHit2.gameObject.SetActive(true);
					// The hit markers start opaque black and turn white as each hit lands in
					// Update.
					this.ImgHit1.GetComponent<Image>().color = new Color(0, 0, 0, 1f);
					this.ImgHit2.GetComponent<Image>().color = new Color(0, 0, 0, 1f);
					break;
				case TutorialState.显示风量2:
					this.ImgWindBG.gameObject.SetActive(true);
					this.Txt_Wind.gameObject.SetActive(true);
					this.GaWind.transform.localPosition = this.GaWind_Pos;
					this.GaWind.transform.localScale = Vector3.one;
					this.GaWind.gameObject.SetActive(true);
					_GameManager._inst.player.SetWind(30, 270);
					this.GaWind.transform.Find("WindJD").transform.localEulerAngles = new Vector3(0, 0, -Player._inst.WindJD);
					this.GaWind.transform.Find("Txt_WindForce").transform.GetComponent<Text>().text = "" + (int)(Player._inst.WindPower / 10) + "." + (Player._inst.WindPower % 10);
					_GameManager._inst.player.enabled = false;
					break;
				case TutorialState.第二箭:
					break;
				case TutorialState.通过:
					_GameManager._inst.player.enabled = false;
					this.ImgBG.enabled = false;
					this.ImgWindBG.gameObject.SetActive(false);
					this.Ga_Top.gameObject.SetActive(false);
					this.Txt_TopMessage.text = string.Empty;
					this.Ga_Press.gameObject.SetActive(false);
					this.ImgHit1.gameObject.SetActive(false);
					this.ImgHit2.gameObject.SetActive(false);
					// Hides everything Start hid and shows only ImgPass.
					this.GaWindMB.gameObject.SetActive(false);
					this.GaWind.gameObject.SetActive(false);
					this.Txt_Wind.gameObject.SetActive(false);
					this.ImgPass.gameObject.SetActive(true);
					break;
			}
			this.tutorialState = value;
		}
	}

	void Awake() {
		_inst = this;
	}

	void Start() {
        this.mT1.text = StrUtil.GetText("Complete!");
        this.mT2.text = StrUtil.GetText("Let's go to next level!");
        this.mT3.text = StrUtil.GetText("Tap to continue");

		this.ImgBG.enabled = false;
		this.ImgWindBG.gameObject.SetActive(false);
		this.Ga_Top.gameObject.SetActive(false);
		this.Txt_TopMessage.text = string.Empty;
		this.Ga_Press.gameObject.SetActive(false);
		this.ImgHit1.gameObject.SetActive(false);
		this.ImgHit2.gameObject.SetActive(false);
		this.GaWindMB.gameObject.SetActive(false);
		this.GaWind.gameObject.SetActive(false);
		this.Txt_Wind.gameObject.SetActive(false);
		this.ImgPass.gameObject.SetActive(false);

		// This assignment also sets Star3_Need to 100000, so the 1000 below must come after it to
		// take effect.
		this._TutorialState = TutorialState.初始;

		UIPVEFightPanel._inst.Star3_Need = 1000;

		// Captured after the first state assignment; 初始 does not move the wind widget, so this is
		// still its layout position.
		this.GaWind_Pos = this.GaWind.transform.localPosition;
	}

	void Update() {
		// Checks the player before the switch because the shot's end state may pass in a frame
		// where the tutorial is not yet checking it.
		if (_GameManager._inst.player && _GameManager._inst.player.CurPlayerState == PlayerState.WaitForEnd)
			this.waitForEnd = true;

		switch (this.tutorialState) {
			case TutorialState.初始:
				// Waits until the player is enabled elsewhere, then shows the press prompt and
				// hides the title.
				if (_GameManager._inst.player.enabled) {
					this._TutorialState = TutorialState.准备点击;

					UIManager._inst.UnShowTitle();
				}
				break;
			case TutorialState.准备点击:
				if (_GameManager._inst.player.CurPlayerState == PlayerState.Aim) {
					this._TutorialState = TutorialState.瞄准;
				}
				break;
			case TutorialState.瞄准:
				// A shot has finished only when WaitForEnd was seen and the player is back in 进入.
				if (this.waitForEnd && _GameManager._inst.player.CurPlayerState == PlayerState.进入) {
					_GameManager._inst.player.Ga_Bow.transform.localPosition = new Vector3(0.45f, -0.66f, 4.138f);
					this.waitForEnd = false;
					// On a hit, the wind step starts and the game is reported as begun; on a miss,
					// the flow drops back to the press prompt to try again.
					if (this.Basic_Point != UIPVEFightPanel._inst.NowPoint) {
						this.Basic_Point = UIPVEFightPanel._inst.NowPoint;
						this._TutorialState = TutorialState.显示风量1;
						StatServer.Instance.BeginGame(1);
					} else
						this._TutorialState = TutorialState.准备点击;
				}
				break;
			case TutorialState.显示风量1:
				// The position check ignores clicks while the widget is already flying, so only
				// one tween starts.
				if (Input.GetMouseButtonDown(0) && this.GaWind.transform.localPosition == this.GaWind_Pos) {
					// Stops any running tweens on the widget without completing them before
					// starting the new pair.
					this.GaWind.transform.DOKill(false);
					this.GaWind.transform.DOScale(Vector3.one * 1f, 0.6f).SetDelay(0).SetEase(Ease.Linear);
					// Both tweens last 0.6 seconds; the callback hides the wind overlay, moves to
					// the next shot and hands control back to the player.
					this.GaWind.transform.DOMove(this.GaWindMB.transform.position, 0.6f).SetDelay(0).SetEase(Ease.Linear).OnComplete(() => {
						this.ImgBG.enabled = false;
						this.ImgWindBG.gameObject.SetActive(false);
						this.Txt_Wind.gameObject.SetActive(false);
						this._TutorialState = TutorialState.第一箭;
						_GameManager._inst.player.enabled = true;
					});
				}
				break;
			case TutorialState.第一箭:
				if (this.waitForEnd && _GameManager._inst.player.CurPlayerState == PlayerState.进入) {
					_GameManager._inst.player.Ga_Bow.transform.localPosition = new Vector3(0.45f, -0.66f, 4.138f);
					this.waitForEnd = false;
					// A miss leaves the state unchanged, so the player keeps shooting until the
					// score changes.
					if (this.Basic_Point != UIPVEFightPanel._inst.NowPoint) {
						this.Basic_Point = UIPVEFightPanel._inst.NowPoint;
						this.ImgHit1.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
						this._TutorialState = TutorialState.显示风量2;
					}
				}
				break;
			case TutorialState.显示风量2:
				// Same click-to-dismiss flow as the first wind step, leading to the second shot.
				if (Input.GetMouseButtonDown(0) && this.GaWind.transform.localPosition == this.GaWind_Pos) {
					this.GaWind.transform.DOKill(false);
					this.GaWind.transform.DOScale(Vector3.one * 1f, 0.6f).SetDelay(0).SetEase(Ease.Linear);
					this.GaWind.transform.DOMove(this.GaWindMB.transform.position, 0.6f).SetDelay(0).SetEase(Ease.Linear).OnComplete(() => {
						this.ImgBG.enabled = false;
						this.ImgWindBG.gameObject.SetActive(false);
						this.Txt_Wind.gameObject.SetActive(false);
						this._TutorialState = TutorialState.第二箭;
						_GameManager._inst.player.enabled = true;
					});
				}
				break;
			case TutorialState.第二箭:
				if (this.waitForEnd && _GameManager._inst.player.CurPlayerState == PlayerState.进入) {
					_GameManager._inst.player.Ga_Bow.transform.localPosition = new Vector3(0.45f, -0.66f, 4.138f);
					this.waitForEnd = false;
					// The second hit whitens the second marker and moves to the pass screen.
					if (this.Basic_Point != UIPVEFightPanel._inst.NowPoint) {
						this.Basic_Point = UIPVEFightPanel._inst.NowPoint;
						this.ImgHit2.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
						this._TutorialState = TutorialState.通过;
					}
				}
				break;
			case TutorialState.通过:
				if (Input.GetMouseButtonDown(0)) {
					// Disabling the component stops Update, so further clicks cannot start the
					// sequence again.
					this.enabled = false;

					Color color = new Color(1f, 1f, 1f, 1f);
					UIManager._inst.ImgFlash.gameObject.SetActive(true);
					UIManager._inst.ImgFlash.color = new Color(color.r, color.g, color.b, 0f);
					// The flash fades to opaque white over one second after a 0.25 second delay,
					// and the scene switch happens behind it.
					UIManager._inst.ImgFlash.DOColor(new Color(color.r, color.g, color.b, 1f), 1f).SetDelay(0.25f).OnComplete(() =>
                    {
                        SaveManager._inst.PassTutorial();
                        UIMainMenuPanel._inst.gameObject.SetActive(true);

                        UIChallengePanel._inst.OpenNextMissionDataPanelBegin();
                        UIChallengePanel._inst.RefreshMissionBtn(0);
						Singleton<GameMain>.Instance.ChangeState(EGameStateType.Game);

						// The object is handed back to the pool before the flash fades out; the
						// fade-out runs on UIManager's image.
						PoolManager.Instance.RetrunPrefab(this.gameObject);

                        // Reports the finished game to StatServer and AppsFlyer with mission 1 and
                        // a success result.
                        StatServer.Instance.EndGame(1, 3, (int)UIPVEFightPanel._inst.OnceTime);
						string str = "GameFinish";
						Dictionary<string, string> dic = new Dictionary<string, string>();
						dic.Add("MissionID", 1.ToString());
						dic.Add("Result", "Success");
						AppsFlyer.trackRichEvent(str, dic);

                        AudioManager._inst.PlayBGAudio(AudioEnum.背景音乐);
						UIManager._inst.ImgFlash.DOKill(false);
						// Kills the fade-in tween, fades the flash back to transparent over one
						// second, and then hides it.
						UIManager._inst.ImgFlash.DOColor(new Color(color.r, color.g, color.b, 0f), 1f).OnComplete(() =>
                        {
                            UIManager._inst.ImgFlash.gameObject.SetActive(false);
                        });
                    });
				}
				break;
		}
	}
}
