/*
 * Runs the main game screen's HUD. On start it fills the bet-per-line, total-bet, coin and win
 * texts from GameInfo and MyInfo and stores the total bet. Its button handlers then change the bet
 * level, toggle auto play, open help or load the Room scene. Each bet change steps betPerLineNum,
 * looks the bet up in betPerLineValue, and sets the total bet to bet per line times lines before
 * both texts are refreshed.
 */
using UnityEngine;
using UnityEngine.UI;


namespace MonstersReel
{
	public class UIMain : MonoBehaviour {
		
		public Text batPerLineText;
		public Text totalBetText;
		public Text coinText;
		public Text winText;
		public Image autoButton;
		public Sprite[] autoButtonImg;
		public UIHelpPanel helpPanel;
		public ReelCtrl reelCtrl;

		private bool press = false;

		// Use this for initialization
		void Start () {
			batPerLineText.text = GameInfo.GetMoneyString(GameInfo.Instance.GetBetPerLine());

			totalBetText.text = GameInfo.GetMoneyString(GameInfo.Instance.GetBetPerLine() * GameInfo.Instance.lines);

			coinText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetCoin ());

			winText.text = "0";

			GameInfo.Instance.SetTotalBet (GameInfo.Instance.betPerLine * GameInfo.Instance.lines);

			// An app-wide setting that keeps the screen from dimming; nothing here restores it.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		
		// Update is called once per frame
		void Update () {
			if (Application.platform == RuntimePlatform.Android) 
			{
				// On Android the Escape key is the back button, so pressing it quits the app.
				if (Input.GetKey(KeyCode.Escape)) 
				{
					Application.Quit();
				}
			}
		}

		public void SetAutoButtonImg()
		{
			if (GameInfo.Instance.autoPress) 
			{
				// autoButtonImg needs two sprites: index 1 while auto play is on, index 0 while it
				// is off.
				autoButton.sprite  = autoButtonImg[1];
			} 
			else 
			{
				autoButton.sprite  = autoButtonImg[0];
			}
		}

		public void PressBPLMinus()
		{
			if(GameInfo.Instance.betPerLineNum==0){return;}
			GameInfo.Instance.betPerLineNum -= 1;
			
			// The table value is cast to int before being stored as the bet per line.
			GameInfo.Instance.SetBetPerLine ((int)GameInfo.Instance.betPerLineValue [GameInfo.Instance.betPerLineNum]);
			
			batPerLineText.text = GameInfo.GetMoneyString(GameInfo.Instance.betPerLine);
			
			GameInfo.Instance.SetTotalBet (GameInfo.Instance.betPerLine * GameInfo.Instance.lines);
			
			totalBetText.text = GameInfo.GetMoneyString(GameInfo.Instance.GetTotalBet());
		}

		public void PressBPLPlus()
		{
			// betPerLineNum ranges from 0 to 4, so betPerLineValue needs at least five entries.
			// For example, from level 1, Plus moves to 2 and reads betPerLineValue[2].
			if(GameInfo.Instance.betPerLineNum>=4){return;}
			GameInfo.Instance.betPerLineNum += 1;

			GameInfo.Instance.SetBetPerLine ((int)GameInfo.Instance.betPerLineValue [GameInfo.Instance.betPerLineNum]);
			
			batPerLineText.text = GameInfo.GetMoneyString(GameInfo.Instance.betPerLine);
			
			GameInfo.Instance.SetTotalBet (GameInfo.Instance.betPerLine * GameInfo.Instance.lines);
			
			totalBetText.text = GameInfo.GetMoneyString(GameInfo.Instance.GetTotalBet());

		}
		public void PressAutoButton()
		{
			// XOR with true flips the flag. Only the switch to on starts auto play; switching off
			// just changes the sprite.
			GameInfo.Instance.autoPress ^= true;

			SetAutoButtonImg ();

			if (GameInfo.Instance.autoPress) 
			{
				reelCtrl.PressAutoPlayStart();
			}
		}

		public void PressHelp()
		{	
			helpPanel.gameObject.SetActive (true);
			helpPanel.Open ();
		}

		public void PressExit()
		{
			// Loads the scene named Room, replacing this one.
			Application.LoadLevel ("Room");
		}

		public void PressFreeChrage()
		{
		}
	}
}
