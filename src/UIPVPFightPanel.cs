/*
 * Runs the head-to-head match HUD. PVPStart resets the one-minute clock and hides the score
 * popups. It then slides both player cards in, and once the second card lands it fills the target
 * legend from the game manager's target list. Each frame, Update redraws the wind dial, counts the
 * clock down and shows the target range. GetScoreByPlayer1 and GetScoreByPlayer2 spend one arrow,
 * add the shot score, refresh both players' labels and play a sliding popup. Running out of time,
 * or both players running out of arrows, calls GotoGameFinish, which the GameFinish flag lets run
 * once before fading back to the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class UIPVPFightPanel : MonoBehaviour
{
	public static UIPVPFightPanel _inst;

	public GameObject Player1;
	public GameObject Player2;
	public Image Player1_Face;
	public Image Player2_Face;
	public Text Player1_Name;
	public Text Player2_Name;
	public Text Player1_Score;
	public Text Player2_Score;
	public Text Player1_Arrow;
	public Text Player2_Arrow;

	public Text Txt_Time;
	public Image Img_TimeLine;
	public Text Txt_Range;
	public Image Img_GetScoreBG1;
	public Text Txt_GetScore1;
	public Image Img_GetScoreBG2;
	public Text Txt_GetScore2;

	/// <summary>
	/// Home local positions of the popup image and text, keyed by object name and captured in
	/// Awake, so each popup animation starts from and returns to its layout position; the four
	/// names must differ or Add throws.
	/// </summary>
	Dictionary<string, Vector3> Dic_UIPos = new Dictionary<string, Vector3>();

	/// <summary>
	/// Legend slots. An empty slot is marked by the name "null" and zero scale; CheckTargetName
	/// fills at most slots 0 to 2.
	/// </summary>
	public List<Image> ImgTargetIcon = new List<Image>();

	void Awake()
	{
		_inst = this;

		// Recorded before any tween has moved these objects.
		Dic_UIPos.Add(Img_GetScoreBG1.name, Img_GetScoreBG1.transform.localPosition);
		Dic_UIPos.Add(Img_GetScoreBG2.name, Img_GetScoreBG2.transform.localPosition);
		Dic_UIPos.Add(Txt_GetScore1.name, Txt_GetScore1.transform.localPosition);
		Dic_UIPos.Add(Txt_GetScore2.name, Txt_GetScore2.transform.localPosition);
	}

	// Use this for initialization
	void Start()
	{

	}

	Vector3 Pos_Player1;
	Vector3 Pos_Player2;
	public GameObject GaWindJD;
	public Text Txt_WindForce;
	public Text TxtPVPMessage;
	public float GameTime;
	void Update()
	{
		//风系统
		if (Player._inst.WindPower == 0)
		{
			GaWindJD.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			GaWindJD.transform.parent.gameObject.SetActive(true);
			// Negated so a positive WindJD turns the dial clockwise.
			GaWindJD.transform.localEulerAngles = new Vector3(0, 0, -Player._inst.WindJD);
			// Wind power is held in tenths: 37 gives (int)3.7 = 3, then 37 % 10 = 7, so the label
			// reads "3.7".
			Txt_WindForce.text = string.Empty + (int)(Player._inst.WindPower / 10f) + "." + Player._inst.WindPower % 10f;
		}

		GameTime -= Time.deltaTime;
		// Fill is the fraction of the 60-second match left, e.g. 45 s left gives 0.75.
		Img_TimeLine.fillAmount = GameTime / 60f;
		if (GameTime <= 0)
		{
			Txt_Time.text = "0";
			// After time runs out this is called every frame; the GameFinish guard turns the
			// repeats into no-ops.
			GotoGameFinish();
		}
		else
		{
			Txt_Time.text = ((int)GameTime).ToString();
		}
		// When TargetRange is an integer this rounds down to a multiple of ten, e.g. 47 shows 40.
		Txt_Range.text = ((_GameManager._inst.TargetRange / 10) * 10).ToString();
	}

	public void PVPStart()
	{
		for (int i = 0; i < ImgTargetIcon.Count; i++)
		{
			// Clears the legend at once so icons from a previous match stay hidden while the cards
			// slide in.
			ImgTargetIcon[i].name = "null";
			ImgTargetIcon[i].transform.localScale = Vector3.zero;
		}

		GameFinish = false;
		GameTime = 60f;
		Img_GetScoreBG1.gameObject.SetActive(false);
		Txt_GetScore1.gameObject.SetActive(false);
		Img_GetScoreBG2.gameObject.SetActive(false);
		Txt_GetScore2.gameObject.SetActive(false);

		// Current positions become home; the cards are pushed 300 units outward and 100 up, then
		// tweened back over 1 s after a 1 s delay. DOKill first stops any slide still running.
		Pos_Player1 = Player1.transform.localPosition;
		Pos_Player2 = Player2.transform.localPosition;
		Player1.transform.DOKill();
		Player2.transform.DOKill();
		Player1.transform.localPosition = Pos_Player1 + new Vector3(-300, 100, 0);
		Player2.transform.localPosition = Pos_Player2 + new Vector3(300, 100, 0);
		Player1.transform.DOLocalMove(Pos_Player1, 1).SetDelay(1);
		// The legend is built only after the second card arrives.
		Player2.transform.DOLocalMove(Pos_Player2, 1).SetDelay(1).OnComplete(() => {
			SetTargetIcon();
		});

		ShowMessage();
	}

	/// <summary>
	/// Rebuilds the legend: it clears every slot, then for each non-null target it either reads the
	/// point range of an animal's parts or uses a plain target's own Score.
	/// </summary>
	void SetTargetIcon()
	{
		for (int i = 0; i < ImgTargetIcon.Count; i++)
		{
			ImgTargetIcon[i].name = "null";
			ImgTargetIcon[i].transform.localScale = Vector3.zero;
		}

		for (int a = 0; a < _GameManager._inst.TargetList.Count; a++)
		{
			if (_GameManager._inst.TargetList[a])
			{
				if (_GameManager._inst.TargetList[a].Animal)
				{
					int BigScore = 0;
					int SmallScore = 100;

					// Each mesh's parent name is parsed as its point value, so a non-numeric name
					// throws. Only positive values count. For example, parts worth 0, 5 and 10
					// give BigScore 10 and SmallScore 5.
					MeshRenderer[] render = _GameManager._inst.TargetList[a].transform.GetComponentsInChildren<MeshRenderer>();
					for (int b = 0; b < render.Length; b++)
					{
						int Score = int.Parse(render[b].transform.parent.name);
						if (Score > 0)
						{
							if (BigScore < Score)
							{
								BigScore = Score;
							}
							if (SmallScore > Score)
							{
								SmallScore = Score;
							}
						}
					}

					// Equal values mean a single point value, so only one entry is added.
					if (BigScore == SmallScore)
					{
						CheckTargetName("Target_Big", BigScore);
					}
					else
					{
						CheckTargetName("Target_Big", BigScore);
						CheckTargetName("Target_Small", SmallScore);
					}
				}
				else
				{
					// Plain targets worth zero or less get no legend entry.
					if (_GameManager._inst.TargetList[a].Score > 0)
					{
						CheckTargetName(_GameManager._inst.TargetList[a].name, _GameManager._inst.TargetList[a].Score);
					}
				}
			}
		}
	}

	/// <summary>
	/// Checks slots 0, 1 and 2 in order. A slot already holding this name ends the search, so
	/// duplicates are skipped. The first slot still named "null" takes the name, sprite, full scale
	/// and "Point:" label. A slot holding another name passes the search to the next slot. If all
	/// three slots hold other names, the entry is dropped.
	/// </summary>
	void CheckTargetName(string name, int score)
	{
		if (ImgTargetIcon[0].name.Equals(name))
		{
			return;
		}
		if (!ImgTargetIcon[0].name.Equals("null"))
		{

		}
		else
		{
			ImgTargetIcon[0].name = name;
			ImgTargetIcon[0].sprite = DataManager._inst.GetTargetIconByName(name);
			ImgTargetIcon[0].transform.localScale = Vector3.one;
			// Each slot needs a child named Txt_Point that has a Text component.
			ImgTargetIcon[0].transform.Find("Txt_Point").GetComponent<Text>().text = "Point:" + score;
			return;
		}

		if (ImgTargetIcon[1].name.Equals(name))
		{
			return;
		}
		if (!ImgTargetIcon[1].name.Equals("null"))
		{

		}
		else
		{
			ImgTargetIcon[1].name = name;
			ImgTargetIcon[1].sprite = DataManager._inst.GetTargetIconByName(name);
			ImgTargetIcon[1].transform.localScale = Vector3.one;
			ImgTargetIcon[1].transform.Find("Txt_Point").GetComponent<Text>().text = "Point:" + score;
			return;
		}

		if (ImgTargetIcon[2].name.Equals(name))
		{
			return;
		}
		if (!ImgTargetIcon[2].name.Equals("null"))
		{

		}
		else
		{
			ImgTargetIcon[2].name = name;
			ImgTargetIcon[2].sprite = DataManager._inst.GetTargetIconByName(name);
			ImgTargetIcon[2].transform.localScale = Vector3.one;
			ImgTargetIcon[2].transform.Find("Txt_Point").GetComponent<Text>().text = "Point:" + score;
			return;
		}
	}

	void ShowMessage()
	{
		Player1_Score.text = _GameManager._inst.FighterDataPlayer1.AllScore.ToString();
		Player2_Score.text = _GameManager._inst.FighterDataPlayer2.AllScore.ToString();
		Player1_Arrow.text = _GameManager._inst.FighterDataPlayer1.Arrow.ToString();
		Player2_Arrow.text = _GameManager._inst.FighterDataPlayer2.Arrow.ToString();
	}

	/// <summary>
	/// Set by GotoGameFinish and cleared by PVPStart; while it is set, score calls change nothing.
	/// </summary>
	bool GameFinish = false;
	public void GetScoreByPlayer1(int score)
	{
		if (GameFinish)
		{
			return;
		}
		_GameManager._inst.FighterDataPlayer1.Arrow -= 1;
		_GameManager._inst.FighterDataPlayer1.NowScore = score;
		_GameManager._inst.FighterDataPlayer1.AllScore += score;

		ShowMessage();

		// A score of 0 shows the localized "Miss" text.
		Txt_GetScore1.text = score == 0 ? StrUtil.GetText("Miss") : score.ToString();
		Img_GetScoreBG1.gameObject.SetActive(true);
		Txt_GetScore1.gameObject.SetActive(true);
		// The background slides in from 400 units left over 0.5 s, holds for 0.5 s, slides back
		// out and then hides both popup objects.
		Img_GetScoreBG1.gameObject.transform.localPosition = Dic_UIPos[Img_GetScoreBG1.name] + new Vector3(-400, 0, 0);
		Img_GetScoreBG1.gameObject.transform.DOLocalMoveX(Dic_UIPos[Img_GetScoreBG1.name].x, 0.5f).OnComplete(() =>
		{
			Img_GetScoreBG1.gameObject.transform.DOLocalMoveX(Dic_UIPos[Img_GetScoreBG1.name].x - 400, 0.5f).SetDelay(0.5f).OnComplete(() =>
			{
				Img_GetScoreBG1.gameObject.SetActive(false);
				Txt_GetScore1.gameObject.SetActive(false);
			});
		});

		Txt_GetScore1.gameObject.transform.localPosition = Dic_UIPos[Txt_GetScore1.name] + new Vector3(800, 0, 0);
		Txt_GetScore1.gameObject.transform.DOLocalMoveX(Dic_UIPos[Txt_GetScore1.name].x, 0.5f);
		// Alpha is reset to 0 so that every shot fades the text in again; RGB is kept.
		Txt_GetScore1.color = new Color(Txt_GetScore1.color.r, Txt_GetScore1.color.g, Txt_GetScore1.color.b, 0);
		Txt_GetScore1.DOColor(new Color(Txt_GetScore1.color.r, Txt_GetScore1.color.g, Txt_GetScore1.color.b, 1), 0.5f);

		// The human player returns to Stay. With no arrows left it is hidden, and the match ends
		// only if player 2 is also out.
		_GameManager._inst.player.CurPlayerState = PlayerState.Stay;
		if (_GameManager._inst.FighterDataPlayer1.Arrow <= 0)
		{
			_GameManager._inst.player.gameObject.SetActive(false);
			if (_GameManager._inst.FighterDataPlayer2.Arrow <= 0)
			{
				GotoGameFinish();
			}
		}
	}
	/// <summary>
	/// Mirrors player 1, but the popups enter from the opposite side, and the AI is told to choose
	/// a new target in place of the player state change.
	/// </summary>
	public void GetScoreByPlayer2(int score)
	{
		if (GameFinish)
		{
			return;
		}
		_GameManager._inst.FighterDataPlayer2.Arrow -= 1;
		_GameManager._inst.FighterDataPlayer2.NowScore = score;
		_GameManager._inst.FighterDataPlayer2.AllScore += score;

		ShowMessage();

		Txt_GetScore2.text = score == 0 ? StrUtil.GetText("Miss") : score.ToString();
		Img_GetScoreBG2.gameObject.SetActive(true);
		Txt_GetScore2.gameObject.SetActive(true);
		Img_GetScoreBG2.gameObject.transform.localPosition = Dic_UIPos[Img_GetScoreBG2.name] + new Vector3(400, 0, 0);
		Img_GetScoreBG2.gameObject.transform.DOLocalMoveX(Dic_UIPos[Img_GetScoreBG2.name].x, 0.5f).OnComplete(() =>
		{
			Img_GetScoreBG2.gameObject.transform.DOLocalMoveX(Dic_UIPos[Img_GetScoreBG2.name].x + 400, 0.5f).SetDelay(0.5f).OnComplete(() =>
			{
				Img_GetScoreBG2.gameObject.SetActive(false);
				Txt_GetScore2.gameObject.SetActive(false);
			});
		});

		Txt_GetScore2.gameObject.transform.localPosition = Dic_UIPos[Txt_GetScore2.name] - new Vector3(800, 0, 0);
		Txt_GetScore2.gameObject.transform.DOLocalMoveX(Dic_UIPos[Txt_GetScore2.name].x, 0.5f);
		Txt_GetScore2.color = new Color(Txt_GetScore2.color.r, Txt_GetScore2.color.g, Txt_GetScore2.color.b, 0);
		Txt_GetScore2.DOColor(new Color(Txt_GetScore2.color.r, Txt_GetScore2.color.g, Txt_GetScore2.color.b, 1), 0.5f);

		AIPlayer._inst.NewSearchTarget();
		if (_GameManager._inst.FighterDataPlayer2.Arrow <= 0 && _GameManager._inst.FighterDataPlayer1.Arrow <= 0)
		{
			GotoGameFinish();
		}
	}

	/// <summary>
	/// Hides the player, then fades the shared WhitePanel from clear to opaque black over 1 s after
	/// a 2 s hold. At full black it hides this panel, shows the main menu, switches to the Game
	/// state, fades back over 2 s and disables the overlay.
	/// </summary>
	void GotoGameFinish()
	{
		if (GameFinish)
		{
			return;
		}
		GameFinish = true;
		_GameManager._inst.player.gameObject.SetActive(false);

		UIMainMenuPanel._inst.WhitePanel.gameObject.SetActive(true);
		// Stops any fade already running on the overlay so this sequence alone controls it.
		UIMainMenuPanel._inst.WhitePanel.DOKill();
		UIMainMenuPanel._inst.WhitePanel.color = new Color(0, 0, 0, 0);
		UIMainMenuPanel._inst.WhitePanel.DOColor(new Color(0, 0, 0, 1), 1).SetDelay(2f).OnComplete(() =>
		{
			this.gameObject.SetActive(false);
			UIMainMenuPanel._inst.gameObject.SetActive(true);
			Singleton<GameMain>.Instance.ChangeState(EGameStateType.Game);
			UIMainMenuPanel._inst.WhitePanel.DOColor(new Color(0, 0, 0, 0), 2).OnComplete(() =>
			{
				UIMainMenuPanel._inst.WhitePanel.gameObject.SetActive(false);
			});
		});
	}

}
