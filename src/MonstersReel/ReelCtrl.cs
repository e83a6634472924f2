/*
 * Runs auto play of the reel. At start it loads the reel boards and begins MakeReel's reloading
 * coroutine. Each spin charges the bet, except inside a scatter round, then takes a scheduled
 * result and score from MakeReel, picks a matching board from ReelBuffer, moves the event mode on,
 * and pays score times bet per line. Spins repeat while GameInfo.autoPress stays set.
 */
using UnityEngine;
using System.Collections;

namespace MonstersReel
{
	public class ReelCtrl : MonoBehaviour {

		public UIMain uiMain;

		private bool playing = false;

		// Use this for initialization
		void Start () {
			ReelBuffer.Instance.ReadReelBuffer ();
			StartCoroutine (MakeReel.Instance.SetReloading ());
		}

		public void PressAutoPlayStart()
		{
			// The playing flag stays true for the whole loop, so a second press cannot start a
			// parallel loop.
			if (playing) {return;}
			StartCoroutine (AutoPlay ());
		}

		IEnumerator AutoPlay()
		{
			playing = true;
			while (GameInfo.Instance.autoPress) 
			{
				// Each spin finishes, including the win count-up, before autoPress is read again.
				yield return StartCoroutine (Spin ());
			}
			playing = false;
		}

		// One spin: the bet (none inside a scatter round), the scheduled result, its board, the win at the bet taken.
		IEnumerator Spin()
		{
			MakeReel makeReel = MakeReel.Instance;
			UICoinDisplay coinDisplay = uiMain.coinText.GetComponent<UICoinDisplay> ();
			bool free = makeReel.IsEventMode ();
			int coin = MyInfo.Instance.GetCoin ();
			int bet = (int)GameInfo.Instance.GetTotalBet (), betPerLine = GameInfo.Instance.betPerLine;
			if (!free && coin < bet) 
			{
				// A spin the coin can't pay is not played, and auto play stops.
				GameInfo.Instance.autoPress = false;
				uiMain.SetAutoButtonImg ();
				yield break;
			}
			if (!free) 
			{
				MyInfo.Instance.AddCoin (-bet);
				coinDisplay.SetMoneyAction (coin, MyInfo.Instance.GetCoin ());
			}

			int score;
			int ev = makeReel.GetReelData (out score);
			makeReel.AddSpin ();

			// An ev of 0, 1 or above 5 keeps a normal board.
			ReelTypeAttr type = ReelTypeAttr._Normal;
			if (ev == 2) type = ReelTypeAttr._Scatter3;
			if (ev == 3) type = ReelTypeAttr._Scatter4;
			if (ev == 4) type = ReelTypeAttr._Scatter5;
			if (ev == 5) type = ReelTypeAttr._Joker;
			int[] reel = ReelBuffer.Instance.GetReelData (type, score);

			yield return new WaitForSeconds (1.0f);

			if (free) 
			{
				makeReel.AddEventAbandonSpin ();
				if (makeReel.GetEventAbandonSpin () >= makeReel.GetEventTotal ())
					makeReel.SetEventMode (ReelTypeAttr._Normal);
			}
			// This runs after the free-round check, so a new scatter result replaces a round that
			// just ended.
			if (ev >= 2 && ev <= 4)
				makeReel.SetEventMode (type);

			// For example, a score of 12 at 5 per line pays 60.
			int win = score * betPerLine;
			coin = MyInfo.Instance.GetCoin ();
			MyInfo.Instance.AddCoin (win);
			Debug.Log ("spin ev:" + ev + " score:" + score + " win:" + win + " coin:" + MyInfo.Instance.GetCoin () + " reel:" + string.Join (",", reel));

			if (win > 0) 
			{
				coinDisplay.SetMoneyAction (coin, MyInfo.Instance.GetCoin ());
				UICoinDisplay winDisplay = uiMain.winText.GetComponent<UICoinDisplay> ();
				winDisplay.SetWinMoneyAction (0, win);
				while (!winDisplay.done) 
				{
					yield return null;
				}
			}
		}
	}
}
