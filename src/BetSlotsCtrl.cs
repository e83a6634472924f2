using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bet panel of the fruit game. Each press of the bet button steps the line bet through
/// GameInfo.multiBetDigit (0, 1, 2, 3, 4, 8 and round again); all eight lines carry that bet, so
/// the total is the matching multiBetRate (0, 8, 16, 24, 32, 64). The total shows on the panel's
/// Text.
/// </summary>
public class BetSlotsCtrl : MonoBehaviour
{
	public class BetSlot
	{
		public int betMulti;
	}

	public BetSlot[] betSlotCtrl = new BetSlot[8];

	// Bet presses are taken only while true; FSlotsCtrl clears it from the turn's request until the
	// reels stop (or the turn is refused).
	public bool active = true;

	int betStep = 0;

	static BetSlotsCtrl m_instance;

	public static BetSlotsCtrl Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(BetSlotsCtrl)) as BetSlotsCtrl;
			}
			return m_instance;
		}
	}

	void Awake()
	{
		for (int i = 0; i < betSlotCtrl.Length; i++)
			betSlotCtrl[i] = new BetSlot();
	}

	void Start()
	{
		ReDraw();
	}

	public void PressBet()
	{
		if (!active)
			return;

		betStep = (betStep + 1) % GameInfo.Instance.multiBetDigit.Length;
		SetReset();
		ReDraw();
	}

	// The total of the eight line bets.
	public int GetBetMulti()
	{
		int total = 0;
		for (int i = 0; i < betSlotCtrl.Length; i++)
			total += betSlotCtrl[i].betMulti;
		return total;
	}

	// The coins the bet costs, before the coin per reel.
	public int GetBetMultiScale()
	{
		return GetBetMulti();
	}

	// Sets the eight line bets to the chosen step.
	public void SetReset()
	{
		for (int i = 0; i < betSlotCtrl.Length; i++)
			betSlotCtrl[i].betMulti = GameInfo.Instance.multiBetDigit[betStep];
	}

	public void ReDraw()
	{
		Text t = GetComponentInChildren<Text>();
		if (t != null)
			t.text = GetBetMulti().ToString();
	}

	// After the reels stop the panel is drawn again for the next bet.
	public void ReClear()
	{
		ReDraw();
	}
}
