/*
 * Runs a nine-reel slot machine screen in Unity. It sends turn-start, double-up, charge and
 * money-to-coin requests through ClientSession and handles the server answers in ReadPacket. A
 * spin has two phases: PressRunReq sends the turn request and sets pressRunReq, ReadPacket stores
 * the reel results and balances in save fields and sets pressAns, and Update then calls PressRun
 * after at least a third of a second. The action field goes from 0 (idle) to 1 (spinning, set by
 * Run) to 2 once CheckUpdate finds every reel stopped; CheckUpdate then scores the turn and either
 * shows the win buttons, pays out through EatCoin, or goes to RunFinish, which handles mode
 * changes and sets action back to 0. Server balances reach MyInfo only after the matching count
 * animation, so the counted figures are for display.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Receives its packets by overriding TCPPacket.ReadPacket, and fetches FSlotsResultCheck and an
/// AudioSource with GetComponent, so both must sit on the same GameObject.
/// </summary>
public class FSlotsCtrl : TCPPacket
{
	int oldspin = 1;

	/// <summary>
	/// Reel cells. Several loops index 0 to 8 directly while others use Length, so at least nine
	/// entries are needed. Entries 0 to 2 also supply the hold flags sent with the turn request.
	/// </summary>
	public FSlotOneCtrl[] slotCtrls;
	public LobbyAlertDlg alertDlg;

	public Text bonusText;
	public Text coinText;
	public Text bCoinText;
	public Button autoButton;
	public Text textEventCount;
	public Text textLow;
	public Text textWin;
	public Text textPool;
	public Text textRoomNum;

	// Debug
	public Text textDebug2;

	// Auto Button info
	public Sprite[] autoButtonSpr;
	
	// Clip Pack
	public SoundClipPack soundClipPack;

	// Slot Button
	public UIExitPanel uiExitPanel;

	public YUIChatBox chatBox;

	/// <summary>
	/// SetButton hides indices 0 to 3 and shows either pair 0 and 1 or pair 2 and 3. The buttons at
	/// 2 and 3 need a child named Text that carries a CrBaseOnOff.
	/// </summary>
	public Button[] gameButtons;

	public GameObject holdPanel;
	public GameObject holdLinePanel;

	public CrDoubleUp doubleUpCtrl;
	/// <summary>
	/// RunFinish lights the icon at (int)spinidx - 1, so the icon order follows the SpinIndex
	/// values that come after Spin_Normal.
	/// </summary>
	public CrBaseOnOff[] eventIcons;

	public Image eatPicPanel;
	/// <summary>
	/// EatCoin picks a sprite with Random.Range(0, 3), whose upper bound is exclusive, so at least
	/// three sprites are needed.
	/// </summary>
	public Sprite[] eatPicSpr;

	public Text reelPerMoneyText;

	// Debug Mode
	int[] debugCoin = new int[5];

	// TCP Packet
	private ReadPackets rPackets = new ReadPackets();

	// Event Variable
	private int[] saveEventAbandon = new int[2];
	/// <summary>
	/// Index 0 belongs to the cherry-2 event and index 1 to the bell event. Both arrays are filled
	/// from the turn answer and copied into SpinCodePack only after the reels stop.
	/// </summary>
	private bool[] saveEventOn = new bool[2];

	//---------------------------------------------
	// Class Variable
	//---------------------------------------------
	// Slot Action
	//    0 : none , 1 : playing, 2 : complate
	private int action = 0;
	/// <summary>
	/// A run press sets this while action is 2, and EatCoin checks it between counting steps to cut
	/// the count short.
	/// </summary>
	private bool eatBreak = false;

	// Auto Bet
	private bool autoBet = false;

	// Player Info
	private int betMulti = 0;
	private int runCount = 0;
	/// <summary>
	/// Score of the current turn as sent by the server. PressTake pays it out and double-up starts
	/// from it. In normal mode RunFinish clears it to 0.
	/// </summary>
	private int resultScore = 0;
	/// <summary>
	/// Also holds the turn score. CheckUpdate reads it to choose between the win path and GAME
	/// OVER.
	/// </summary>
	private int preScore = 0;
	
	// Game Timer
	private float timer = 0.0f;
	private bool fast = false;
	private bool debug = false;

	// Push Status
	private bool pushTextOn = false;
	/// <summary>
	/// Cycles from 0 to 2 seconds: under 1 second shows PUSH BET, from 1 to 2 shows PUSH START, and
	/// then it wraps to 0.
	/// </summary>
	private float pushTextTimer = 0.0f;

	// hold Enable
	private bool holdDisable = true;
	/// <summary>
	/// Run sets this to 1 when any reel is held as the spin starts, otherwise 0. A losing turn
	/// enables hold only when it is 0, so holds cannot carry over two spins in a row.
	/// </summary>
	private int holdCount = 0;
	/// <summary>
	/// The mode the reels were last set up for. RunFinish compares it with SpinCodePack.eventMode
	/// to detect a mode change, and PressRun and RunEventAfter read it for the spin that is about
	/// to start.
	/// </summary>
	private SpinIndex saveSpinIndex = 0;

	// for Test
	private int testCount = 0;

	// gameover status
	private bool gameOverText = false;
	/// <summary>
	/// Keeps GAME OVER on screen for 1.5 seconds before the prompt cycle resumes.
	/// </summary>
	private float gameOverTimer = 0.0f;

	// Debug Time Check
	private float statusCount = 0.0f;

	//---------------------------------------------
	// TEST Message Variable
	//---------------------------------------------
	private int debugPool = 0;
	private int debugBellPool = 0;
	private int slotViewNum = 0;

	//---------------------------------------------
	// Message Variable
	//---------------------------------------------
	// Run
	private bool pressRunReq;
	/// <summary>
	/// Time since the last request was sent. Update spins only after at least 0.3333 seconds have
	/// passed and the answer has arrived.
	/// </summary>
	private float pressRunTimer;

	// Charge Coin
	bool chargeRequest;

	// basic
	bool pressAns;
	/// <summary>
	/// Balances from the last turn answer. PlayBetCoin writes saveCoin into MyInfo and EatCoin uses
	/// saveBonus after their animations, and SetPool uses savePool.
	/// </summary>
	int saveCoin;
	int saveMoney;
	int saveBonus;
	int savePool;
	int saveThisPool;

	
	
	/// <summary>
	/// Fills the balance labels, registers ChargeCoinMoney as SpinCodePack's charge callback,
	/// resets the reel-per-money choice to index 0, and shows the room number counted from 1.
	/// </summary>
	void Start()
	{
		coinText.text = MyInfo.Instance.WriteCoin();
		bonusText.text = MyInfo.Instance.WriteBonus();
		bCoinText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetMoney());
		textPool.text = MyInfo.Instance.GetPool().ToString();

		SpinCodePack.Instance.chargeCoinMoneyCall = this.ChargeCoinMoney;

		// Slot Setting 
		GameInfo.Instance.selectRPM = 0;
		textEventCount.gameObject.SetActive(false);
		textWin.text = string.Empty;
		textRoomNum.text = (GameInfo.Instance.roomNum + 1).ToString() + "번방";

		this.SetLowTextNormal();

		// Hold starts disabled, so the hold line panel stays hidden until a losing turn enables
		// it.
		this.holdDisable = true;
		this.SetHoldLine();

		this.SetReelPerMoney();
	}

	private void CheckCRC1234()
	{
		int d = 0;
		for (int i = 0; i < 100; ++i)
		{
			d = i;
			if (i == 10)
			{
				return;
			}
		}
	}

	/// <summary>
	/// Waits half a second, then applies SetEventMode.
	/// </summary>
	IEnumerator WaitEventMode()
	{
		yield return new WaitForSeconds(0.5f);
		this.SetEventMode();
	}

	public void GameReset()
	{
		for (int i = 0; i < this.slotCtrls.Length; ++i )
			this.slotCtrls[i].GameReset();

		this.GetComponent<FSlotsResultCheck>().GameReset();
		this.textWin.text = "PUSH BET";
		this.pushTextOn = false;
		this.pushTextTimer = 0.0f;
		this.textWin.color = Color.red;
	}

	/// <summary>
	/// When SpinCodePack already reports an event mode, all nine reels are given that event's start
	/// mix and tinted green.
	/// </summary>
	void SetEventMode()
	{
		// Event Mode 
		if (SpinCodePack.Instance.eventMode > 0)
		{
			for (int i = 0; i < 9; ++i)
			{
				this.slotCtrls[i].SetStartEventMix((REventAttr)SpinCodePack.Instance.eventMode);
				this.slotCtrls[i].SetBackColor(new Color(0.4f, 0.9f, 0.6f));
			}
		}
	}

	//---------------------------------------------------------
	// RE Reading
	//---------------------------------------------------------
	IEnumerator ReLoading()
	{
		// Flags SpinCodePack as reloading while the reel data for the room is read again. On error
		// the flag stays at 1 and the session is put into error state.
		Debug.Log("Re Lottery Spin Read Start...");
		SpinCodePack.Instance.reLoading = 1;
		yield return StartCoroutine(SpinCodePack.Instance.ReadReelSpinDataCode(GameInfo.Instance.roomID, true));

		if (SpinCodePack.Instance.error == 1)
		{
			Debug.Log("Re Lottery Spin Read Error!!");
			ClientSession.Instance.SetError(1);
			yield break;
		}
		Debug.Log("Re Lottery Spin Read Success!!");
		SpinCodePack.Instance.reLoading = 0;
	}

	//---------------------------------------------------------
	// Reel Per Money Set
	//---------------------------------------------------------
	void SetReelPerMoney()
	{
		// VIP rooms show the coins per reel from GetReelPerMoney in white. Other rooms show a
		// fixed notice in red.
		if (GameInfo.Instance.isVIPRoom > 0)
		{
			int val = GameInfo.Instance.GetReelPerMoney();
			this.reelPerMoneyText.color = Color.white;
			this.reelPerMoneyText.text = GameInfo.GetMoneyString(val) + " 코인";
		}
		else
		{
			this.reelPerMoneyText.color = Color.red;
			this.reelPerMoneyText.text = "VIP 전용";
		}
	}

	//
	// TCP Return Packet 
	//
	public override void ReadPacket(uint protocol, Byte[] packet, uint length)
	{
		// Dispatches on the protocol id. Ids not listed here are ignored.
		switch (protocol)
		{
			case (uint)Protocol.MSG_TURNSTART_ANS:
				{
					S_MSG_TURNSTART_ANS rspRunStart = rPackets.READ_MSG_TURNSTART_ANS(packet);
					Debug.Log("ANS: " + rspRunStart.result);

					// Result 0 means the turn was refused. The pending flag is cleared so a new
					// request can be sent, the bet is free again, and the coin exchange dialog opens
					// if there is bonus to convert.
					if (rspRunStart.result == 0)
					{
						this.pressRunReq = false;
						BetSlotsCtrl.Instance.active = true;
						if (MyInfo.Instance.GetBonus() > 0)
						{
							this.PressChangeCoin();
						}
					}
					else if (rspRunStart.result == 1)
					{
						// Result 1 carries the nine final symbols, and each reel is given its own
						// as finalResult.
						for (int i = 0; i < 9; ++i)
						{
							this.slotCtrls[i].finalResult = (FruitsAttr)rspRunStart.rell[i];
						}

						// Save Final Information
						this.saveCoin = rspRunStart.coin;
						this.saveMoney = rspRunStart.money;
						this.saveBonus = rspRunStart.gift;
						this.savePool = rspRunStart.pool;
						this.saveThisPool = rspRunStart.thisPool;
						this.saveEventAbandon[0] = rspRunStart.cherry2EventAbandon;
						this.saveEventAbandon[1] = rspRunStart.bellEventAbandon;

						// Each eventOn byte counts as true only when it equals 1.
						bool enable = false;
						if (rspRunStart.eventOn[0] == 1)
							enable = true;

						this.saveEventOn[0] = enable;

						enable = false;
						if (rspRunStart.eventOn[1] == 1)
							enable = true;

						this.saveEventOn[1] = enable;

						// Event count
						for (int i =0; i < 4; ++i)
							SpinCodePack.Instance.eventCount[i + 1] = rspRunStart.eventCount[i];

						// SpinCodePack.eventCount slots 1 to 4 were filled just above from answer
						// counts 0 to 3; slot 0 is not set here.
						Debug.Log("Event Count:"+ rspRunStart.eventCount[0] + "," + rspRunStart.eventCount[1] + "," + rspRunStart.eventCount[2] + "," + rspRunStart.eventCount[3]);

						// Player Information
						MyInfo.Instance.SetMoney(this.saveMoney);
						// Money and bonus labels change right away. Coin waits for PlayBetCoin.
						this.bCoinText.text = GameInfo.GetMoneyString(this.saveMoney);
						MyInfo.Instance.SetBonus(this.saveBonus);
						this.bonusText.text = GameInfo.GetMoneyString(this.saveBonus);

						// Both fields start as the turn score. CheckUpdate reads preScore, and the
						// payout paths read resultScore.
						this.preScore = rspRunStart.score;
						this.resultScore = rspRunStart.score;

						// This is the mode for the coming spin. RunFinish compares it with
						// saveSpinIndex once the current spin ends.
						SpinCodePack.Instance.eventMode = (SpinIndex)rspRunStart.eventmode;

						// pressAns lets Update call PressRun on its next check.
						this.pressAns = true;
					}
				}
				break;
			
			case (uint)Protocol.MSG_DOUBLEUP_ANS:
				{
					var rspDoubleUpAns = this.rPackets.READ_MSG_DOUBLEUP_ANS(packet);
					
					// The server's degree goes to the double-up control, which starts from
					// resultScore. Clearing pressRunReq lets PressRunReq send again.
					this.doubleUpCtrl.winDegree = rspDoubleUpAns.degree;
					this.doubleUpCtrl.GameInit(this.resultScore);
					this.pressRunReq = false;
				}
				break;
			case (uint)Protocol.MSG_USERINFO_MONEY:
				{
					// Only the labels are updated; MyInfo is not changed here.
					var rspUserInfo = this.rPackets.READ_MSG_USERINFO_MONEY(packet);
					this.coinText.text = GameInfo.GetMoneyString(rspUserInfo.coin);
					this.bCoinText.text = GameInfo.GetMoneyString(rspUserInfo.money);
					this.bonusText.text = GameInfo.GetMoneyString(rspUserInfo.gift);
				}
				break;

			case (uint)Protocol.MSG_REQUESTCHARGE_NTF:
				{
					// When the server notifies with result 1, the client answers with a charge
					// request for its user id. The new balances come back in
					// MSG_REQUESTCHARGE_ANS.
					var rspCharge = this.rPackets.READ_MSG_REQUESTCHARGE_NTF(packet);
					if (rspCharge.result == 1)
					{
						NStream reqCharge = WritePackets.WRITE_REQUESTCHARGE_REQ(MyInfo.Instance.userID);
						ClientSession.Instance.WritePacket((uint)Protocol.MSG_REQUESTCHARGE_REQ, reqCharge.Packets, reqCharge.PacketSize);
					}
				}
				break;

			case (uint)Protocol.MSG_REQUESTCHARGE_ANS:
				{
					var rspCharge = this.rPackets.READ_MSG_REQUESTCHARGE_ANS(packet);
					MyInfo.Instance.SetMoney(rspCharge.money);
					MyInfo.Instance.SetCoin(rspCharge.coin);
					MyInfo.Instance.SetBonus(rspCharge.gift);

					this.coinText.text = GameInfo.GetMoneyString(rspCharge.coin);
					this.bCoinText.text = GameInfo.GetMoneyString(rspCharge.money);
					this.bonusText.text = GameInfo.GetMoneyString(rspCharge.gift);
				}
				break;

			case (uint)Protocol.MSG_STATUS_NTF:
				{
					// Copies the server's switches into MyInfo. A nonzero is_out makes Update
					// start the logout on its next frame.
					var rspStatus = this.rPackets.READ_MSG_STATUS_NTF(packet);
					Debug.Log("Msg Status:" + rspStatus.is_out + "," + rspStatus.gongji_memo);
					if (rspStatus.is_out == 0)
					{
						MyInfo.Instance.forceUserExit = false;
					}
					else
					{
						MyInfo.Instance.forceUserExit = true;
					}

					if (rspStatus.is_say == 0)
					{
						MyInfo.Instance.chatEnable = false;
					}
					else
					{
						MyInfo.Instance.chatEnable = true;
					}

					if (rspStatus.is_gift == 0)
					{
						MyInfo.Instance.giftChangeEnable = false;
					}
					else
					{
						MyInfo.Instance.giftChangeEnable = true;
					}
					
					// Check Notice Msg
					if (rspStatus.gongji_memo != "0")
					{
						// A memo of "0" means there is no notice. Otherwise each $$ in the memo
						// becomes a line break.
						MyInfo.Instance.noticeMsg = rspStatus.gongji_memo.Replace("$$", "\n");
					}

					// Status 1 puts the client session into error state.
					if (rspStatus.status == 1)
					{
						ClientSession.Instance.SetError(1);
					}
				}
				break;

			case (uint)Protocol.MSG_MONEY2COIN_ANS:
				{
					// Both coin and money are taken from the server's answer, and the insert-coin
					// sound plays as confirmation.
					var rspCoin = this.rPackets.READ_MSG_MONEY2COIN_ANS(packet);
					MyInfo.Instance.SetCoin(rspCoin.coin);
					MyInfo.Instance.SetMoney(rspCoin.money);

					this.coinText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetCoin());
					this.bCoinText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetMoney());
					this.GetComponent<AudioSource>().PlayOneShot(this.soundClipPack.insertCoin);
				}
				break;
		}
	}
	
	/// <summary>
	/// Ends a turn. If the mode changed, the reels are first set up for the new mode. Normal mode
	/// then returns to idle with hold handling, while an event mode waits a second and requests the
	/// next spin by itself. With auto bet on, another request follows after half a second.
	/// </summary>
	public IEnumerator RunFinish()
	{
		FSlotsResultCheck rcheck = this.GetComponent<FSlotsResultCheck>();
		SpinIndex spinidx = SpinCodePack.Instance.eventMode;

		// Event Setup 
		if (this.saveSpinIndex != spinidx)
		{
			// Normal mode
			if (spinidx == SpinIndex.Spin_Normal)
			{
				this.textEventCount.gameObject.SetActive(false);
				yield return new WaitForSeconds(1.0f);

				// Leaving an event mode resets every reel to its normal start mix and turns all
				// event icons off.
				this.GameReset();
				for (int i = 0; i < 9; ++i)
				{
					this.slotCtrls[i].InitSetting();
					this.slotCtrls[i].SetStartMix();
				}

				for (int i = 0; i < this.eventIcons.Length; ++i)
					this.eventIcons[i].SetAction(false);

				// A resultScore of 1 makes the normal block below skip CheckHold and hide the hold
				// line. holdDisable keeps hold off for the first normal turn.
				this.resultScore = 1;
				this.holdDisable = true;
			}
			else
			{
				// Event Mode
				if (spinidx == SpinIndex.Spin_Bell)
				{
					// Eat Normal mode normal coin
					NStream ns = WritePackets.WRITE_MSG_EATPOOL_NTF(0);
					// Entering the bell event first tells the server the pool is taken (EATPOOL
					// 0), then counts the pool into the bonus before the reels change.
					ClientSession.Instance.WritePacket((uint)Protocol.MSG_EATPOOL_NTF, ns.Packets, ns.PacketSize);

					yield return StartCoroutine(this.EatPool(MyInfo.Instance.GetPool()));
				}
				yield return new WaitForSeconds(0.5f);

				this.GameReset();
				// The event attribute from SpinCodePack sets the start mix of all nine reels.
				REventAttr ea = SpinCodePack.Instance.ConvertEventMode();

				for (int i = 0; i < 9; ++i)
					this.slotCtrls[i].SetStartEventMix(ea);

				// Bell and bar each have their own sound, and every other event mode gets the
				// cherry sound.
				if (spinidx == SpinIndex.Spin_Bell)
				{
					this.GetComponent<AudioSource>().PlayOneShot(this.soundClipPack.bellEvent);
				}
				else if (spinidx == SpinIndex.Spin_Bar)
				{
					this.GetComponent<AudioSource>().PlayOneShot(this.soundClipPack.barEvent);
				}
				else
				{
					this.GetComponent<AudioSource>().PlayOneShot(this.soundClipPack.cherryEvent);
				}

				for (int i = 0; i < this.eventIcons.Length; ++i)
					this.eventIcons[i].SetAction(false);

				// The minus one skips Spin_Normal, which the eventMode > 0 checks treat as 0. Only
				// the active mode's icon stays lit.
				this.eventIcons[(int)spinidx - 1].SetAction(true);
			}
			// Storing the mode here makes the setup above run once per mode change.
			this.saveSpinIndex = spinidx;
		}

		// 일반 모드
		if(spinidx == SpinIndex.Spin_Normal)
		{
			// Back to idle. A scoreless turn runs rcheck.CheckHold before SetHoldLine updates the
			// panel.
			this.action = 0;
			if (this.resultScore == 0)
				rcheck.CheckHold();

			this.SetHoldLine();
			if (this.resultScore > 0)
				this.holdLinePanel.SetActive(false);

			this.resultScore = 0;
		}
		else
		{
			// Appearance BackgroundColor
			if (SpinCodePack.Instance.eventMode == SpinIndex.Spin_Bell)
			{
				for (int i = 0; i < 9; ++i)
					this.slotCtrls[i].SetBackColor(new Color(0.65f, 0.98f, 0.98f));
			}

			if (SpinCodePack.Instance.eventMode == SpinIndex.Spin_Bar)
			{
				for (int i = 0; i < 9; ++i)
					this.slotCtrls[i].SetBackColor(new Color(0.58f, 0.98f, 0.78f));
			}

			if (SpinCodePack.Instance.eventMode == SpinIndex.Spin_Cherry2 || SpinCodePack.Instance.eventMode == SpinIndex.Spin_Cherry3)
			{
				for (int i = 0; i < 9; ++i)
					this.slotCtrls[i].SetBackColor(new Color(1.0f, 0.64f, 1.0f));
			}
			// EventCount > 2 , 1 = used
			if (SpinCodePack.Instance.GetEventCount() >= 2)
			{
				this.textEventCount.gameObject.SetActive(true);
				this.textEventCount.GetComponent<Text>().text = SpinCodePack.Instance.GetEventCount().ToString();
			}

			// Event turns chain: after one second the next spin is requested without player input.
			yield return new WaitForSeconds(1.0f);
			this.action = 0;
			this.PressRunReq();
		}
		
		// Auto Bet
		if (this.autoBet)
		{
			yield return new WaitForSeconds(0.5f);
			this.PressRunReq();
		}
	}



	/// <summary>
	/// Update calls this every frame. While idle it blinks the prompt. While spinning it waits
	/// until no reel reports GetAction, then sets action to 2 and settles the turn once.
	/// </summary>
	void CheckUpdate()
	{
		// PUSH TEXT Check
		if (this.action == 0 && !GameInfo.Instance.debugMode)
		{
			// With no bet placed, the prompt stays fixed on a red PUSH BET.
			if (BetSlotsCtrl.Instance.GetBetMulti() > 0)
			{
				this.pushTextOn = true;
			}
			else
			{
				this.pushTextOn = false;
				this.textWin.text = "PUSH BET";
				this.textWin.color = Color.red;
			}

			if (this.pushTextOn)
			{
				// After a loss the GAME OVER text is left alone for 1.5 seconds before blinking
				// resumes.
				if (this.gameOverText)
				{
					this.gameOverTimer += Time.deltaTime;
					if (this.gameOverTimer > 1.5f)
					{
						this.gameOverText = false;
						this.gameOverTimer = 0.0f;
					}
				}
				else
				{
					this.pushTextTimer += Time.deltaTime;
					if (this.pushTextTimer < 1.0f)
					{
						this.textWin.text = "PUSH BET";
						this.textWin.color = Color.red;
					}

					if ((this.pushTextTimer >= 1.0f) &&
						(this.pushTextTimer < 2.0f))
					{
						this.textWin.text = "PUSH START";
						this.textWin.color = Color.white;
					}

					if (this.pushTextTimer > 2.0f)
						this.pushTextTimer = 0.0f;
				}
			}
		}
		
		// 플레이 콘트롤
		if (this.action == 1)
		{
			// 슬롯이 마무리되었는지를 확인합니다
			bool result = false;
			// Any reel that is still in action keeps the machine in state 1.
			for (int i = 0; i < this.slotCtrls.Length; ++i)
			{
				if (this.slotCtrls[i].GetAction())
				{
					result = true;
					break;
				}
			}

			// 슬롯이 모두 끝나면
			if (!result)
			{
				this.action = 2;
				// The bet board is cleared. It becomes active again only when auto bet is off;
				// otherwise the next auto spin follows.
				BetSlotsCtrl.Instance.ReClear();
				if (!this.autoBet)
				{
					BetSlotsCtrl.Instance.active = true;
				}

				AudioSource slotSound;
				slotSound = this.GetComponent<AudioSource>();
				slotSound.loop = false;
				slotSound.Stop();


				// Result Score Check
				int resultPrice = 0;

				FSlotsResultCheck rcheck = this.GetComponent<FSlotsResultCheck>();
				// Event turns are scored by event rules. saveSpinIndex still holds the mode this
				// spin ran in, while eventMode may already name the next one.
				if (this.saveSpinIndex > SpinIndex.Spin_Normal)
					resultPrice = rcheck.CheckEventScore(false, SpinCodePack.Instance.ConvertEventMode());
				else
					resultPrice = rcheck.CheckScore(false);

				// The abandon and eventOn values from the answer are published to SpinCodePack
				// only now, after the reels stopped.
				SpinCodePack.Instance.abandonEvent[(int)SpinIndex.Spin_Cherry2] = this.saveEventAbandon[0];
				SpinCodePack.Instance.abandonEvent[(int)SpinIndex.Spin_Bell] = this.saveEventAbandon[1];

				SpinCodePack.Instance.eventOn[(int)SpinIndex.Spin_Cherry2] = this.saveEventOn[0];
				SpinCodePack.Instance.eventOn[(int)SpinIndex.Spin_Bell] = this.saveEventOn[1];

				// Gain Animation
				rcheck.StartGainAnimation();
				// SetPool changes the pool only when this turn added to it.
				this.SetPool();

				// Under auto bet a win is paid at once and the server is sent EATCOIN 1. A manual
				// win shows the amount and buttons 2 and 3, then waits for PressTake or
				// PressDoubleUp.
				if (this.preScore > 0)
				{
					if (this.autoBet)
					{
						StartCoroutine(this.EatCoin(this.preScore));
						NStream reqEatCoin = WritePackets.WRITE_MSG_EATCOIN_NTF(1);
						ClientSession.Instance.WritePacket((uint)Protocol.MSG_EATCOIN_NTF, reqEatCoin.Packets, reqEatCoin.PacketSize);
					}
					else
					{
						this.textWin.color = Color.white;
						this.textWin.text = string.Format("YOU WIN {0}", resultPrice);

						this.SetButton(1);
						this.holdDisable = true;
					}
					
					slotSound.PlayOneShot(this.soundClipPack.stopSelect);
				}
				else
				{
					// 점수가 없으면 
					this.textWin.color = Color.white;
					this.textWin.text = string.Format("GAME OVER", preScore);
					// A losing turn enables hold unless a reel was already held for this spin.
					// RunFinish then ends the turn right away.
					this.gameOverText = true;
					if (this.holdCount == 0)
					{
						this.holdDisable = false;
					}

					if (this.holdCount == 1)
						this.holdDisable = true;

					slotSound.PlayOneShot(this.soundClipPack.stopNone);
					StartCoroutine(RunFinish());
				}
			}
		}
	}

	/// <summary>
	/// Auto bet always hides the hold line. Otherwise the panel is shown exactly when hold is
	/// enabled.
	/// </summary>
	private void SetHoldLine()
	{
		if (this.autoBet)
		{
			this.holdLinePanel.SetActive(false);
			return;
		}

		if (this.holdDisable)
		{
			this.holdLinePanel.SetActive(false);
		}
		
		if (!this.holdDisable)
		{
			this.holdLinePanel.SetActive(true);
		}
	}

	/// <summary>
	/// Hides buttons 0 to 3, then shows pair 0 and 1 for div 0 or pair 2 and 3 for div 1. Any other
	/// div leaves all four hidden.
	/// </summary>
	private void SetButton(int div)
	{
		for(int i = 0; i < 4; ++ i)
			this.gameButtons[i].gameObject.SetActive(false);

		// Double Take
		if (div == 0)
		{
			this.gameButtons[0].gameObject.SetActive(true);
			this.gameButtons[1].gameObject.SetActive(true);
		}

		// DoubleUP
		if (div == 1)
		{
			this.gameButtons[2].gameObject.SetActive(true);
			this.gameButtons[3].gameObject.SetActive(true);

			// FindChild looks up the child named Text on each double-up button and switches on its
			// CrBaseOnOff.
			var cr = this.gameButtons[2].transform.FindChild("Text");
			cr.GetComponent<CrBaseOnOff>().SetAction(true);
			
			cr = this.gameButtons[3].transform.FindChild("Text");
			cr.GetComponent<CrBaseOnOff>().SetAction(true);
		}
	}

	/// <summary>
	/// Switches back to buttons 0 and 1. If the turn scored, it tells the server the coins are
	/// taken and counts them in through EatCoin, which ends with RunFinish.
	/// </summary>
	public void PressTake()
	{
		this.SetButton(0);

		AudioSource slotSound;
		slotSound = this.GetComponent<AudioSource>();

		if (this.resultScore > 0)
		{
			NStream takeCoin = WritePackets.WRITE_MSG_EATCOIN_NTF(1);
			ClientSession.Instance.WritePacket((uint)Protocol.MSG_EATCOIN_NTF, takeCoin.Packets, takeCoin.PacketSize);
			StartCoroutine(this.EatCoin(this.resultScore));
		}
	}

	/// <summary>
	/// Does nothing unless the room allows double-up. It sends the request and sets pressRunReq, so
	/// no turn request can go out until MSG_DOUBLEUP_ANS clears it.
	/// </summary>
	public void PressDoubleUp()
	{
		if (!GameInfo.Instance.doubleEnable)
			return;

		this.SetButton(0);
		NStream reqDoubleup = WritePackets.WRITE_MSG_DOUBLEUP_REQ(0);
		ClientSession.Instance.WritePacket((uint)Protocol.MSG_DOUBLEUP_REQ, reqDoubleup.Packets, reqDoubleup.PacketSize);
		this.pressRunReq = true;
		this.pressRunTimer = 0.0f;
	}

	/// <summary>
	/// Hold works only while idle, in normal mode, and when enabled. holdType 1 selects the
	/// per-line variant in FSlotsResultCheck.
	/// </summary>
	public void PressHold()
	{
		if (this.action != 0)
			return;

		if (SpinCodePack.Instance.eventMode > 0)
			return;

		if (!this.holdDisable)
		{
			var rCheck = this.GetComponent<FSlotsResultCheck>();
			if (GameInfo.Instance.holdType == 1)
			{
				rCheck.HoldLineAction();
			}
			else
			{
				rCheck.HoldAction();
			}
		}
	}

	/// <summary>
	/// The three line buttons pass the indices 0, 1 and 2.
	/// </summary>
	public void PressHoldLine1()
	{
		var rCheck = this.GetComponent<FSlotsResultCheck>();
		rCheck.HoldLineButtonAction(0);
	}

	public void PressHoldLine2()
	{
		var rCheck = this.GetComponent<FSlotsResultCheck>();
		rCheck.HoldLineButtonAction(1);
	}

	public void PressHoldLine3()
	{
		var rCheck = this.GetComponent<FSlotsResultCheck>();
		rCheck.HoldLineButtonAction(2);
	}

	// Charge Coin
	public void PressChangeCoin()
	{
		// Opens the coin exchange only while idle and when outcome is enabled. FindObjectOfType
		// expects a UICoinChange in the scene.
		if (this.action != 0)
			return;
		if (!MyInfo.Instance.outcomeEnable)
			return;

		var chargeDlg = FindObjectOfType<UICoinChange>();
		chargeDlg.Open();
	}

	public void PressMoneyToCoin100()
	{
		// Sends a fixed conversion of 100 only when the money covers it. The answer arrives as
		// MSG_MONEY2COIN_ANS.
		if (MyInfo.Instance.GetMoney() >= 100)
		{
			NStream m2c = WritePackets.WRITE_MSG_MONEY2COIN_REQ(100);
			ClientSession.Instance.WritePacket((uint)Protocol.MSG_MONEY2COIN_REQ, m2c.Packets, m2c.PacketSize);
		}
	}

	public void PressMoneyToCoin1000()
	{
		if (MyInfo.Instance.GetMoney() >= 1000)
		{
			NStream m2c = WritePackets.WRITE_MSG_MONEY2COIN_REQ(1000);
			ClientSession.Instance.WritePacket((uint)Protocol.MSG_MONEY2COIN_REQ, m2c.Packets, m2c.PacketSize);
		}
	}

	public void PressMoneyToCoinAllin()
	{
		// This variant sends -1 as the amount and only needs money above zero.
		if (MyInfo.Instance.GetMoney() > 0)
		{
			NStream m2c = WritePackets.WRITE_MSG_MONEY2COIN_REQ(-1);
			ClientSession.Instance.WritePacket((uint)Protocol.MSG_MONEY2COIN_REQ, m2c.Packets, m2c.PacketSize);
		}
	}
	/// <summary>
	/// Steps the reel-per-money choice down and wraps from 0 to 9. It is allowed only in VIP rooms
	/// and while idle; during a spin an alert opens instead.
	/// </summary>
	public void PressReelPerCoinLeft()
	{
		if(GameInfo.Instance.isVIPRoom == 0)
			return;

		if (this.action != 0)
		{
			this.alertDlg.contText.text = "릴 회전 중에는 설정할 수 없습니다.";
			this.alertDlg.WindowOpen();
			return;
		}

		GameInfo.Instance.selectRPM--;
		if (GameInfo.Instance.selectRPM < 0)
			GameInfo.Instance.selectRPM = 9;

		this.SetReelPerMoney();
	}

	/// <summary>
	/// Same as the left button, except that stepping up wraps 9 to 0.
	/// </summary>
	public void PressReelPerCoinRight()
	{
		if (GameInfo.Instance.isVIPRoom == 0)
			return;

		if (this.action != 0)
		{
			this.alertDlg.contText.text = "릴 회전 중에는 설정할 수 없습니다.";
			this.alertDlg.WindowOpen();
			return;
		}
		GameInfo.Instance.selectRPM++;
		if (GameInfo.Instance.selectRPM > 9)
			GameInfo.Instance.selectRPM = 0;

		this.SetReelPerMoney();
	}

	void SetLowTextNormal()
	{
		// Shows SpinCodePack's running string for its current state, or nothing while it is not
		// running.
		if (!SpinCodePack.Instance.running)
		{
			this.textLow.text = string.Empty;
		}
		else
		{
			int textState = SpinCodePack.Instance.runTextState;
			this.textLow.text = SpinCodePack.Instance.runningStr[textState];
		}
	}

	IEnumerator ILogOut()
	{
		// Calls the logout URL with the user id and quits once the request completes, whatever its
		// result.
		string logoutUrl = string.Format("{0}?user_id={1}", WWWLocated.Instance.logout, MyInfo.Instance.userID);
		var www2 = new WWW(logoutUrl);
		yield return www2;
		Application.Quit();
	}

	//---------------------------------------------
	// Game Event Check
	//---------------------------------------------
	void Update()
	{
		// Each frame handles the turn state first, then a forced logout, then the wait for a turn
		// answer.
		this.CheckUpdate();

		// Check Force Logout
		if (MyInfo.Instance.forceUserExit)
		{
			StartCoroutine(ILogOut());
			// The flag is cleared at once so that only one logout coroutine starts.
			MyInfo.Instance.forceUserExit = false;
		}

		// Check Run Request
		if (this.pressRunReq)
		{
			this.pressRunTimer += Time.deltaTime;
			// The spin starts only when both the delay and pressAns are met. A refused turn clears
			// pressRunReq in ReadPacket and so never spins.
			if ((this.pressRunTimer >= 0.3333f)&&
				(this.pressAns))
			{
				this.PressRun();
				this.pressAns = false;
				this.pressRunReq = false;
			}
		}
	}

	void LogDebugMode()
	{
		// Sends per-mode debug figures to the remote log. The final total sums the five debugCoin
		// entries, debugBellPool and MyInfo's pool.
		WWWLocated.Instance.Log(string.Format("Normal Bonus:{0} + {1} = {2}  Spin:{3}", this.debugCoin[0], this.debugPool, this.debugCoin[0] + this.debugPool, 
						SpinCodePack.Instance.currentSpin[0]));

		WWWLocated.Instance.Log(string.Format("cherry2 Bonus:{0}  Spin:{1}", this.debugCoin[1], SpinCodePack.Instance.currentSpin[1]));
		WWWLocated.Instance.Log(string.Format("cherry3 Bonus:{0}  Spin:{1}", this.debugCoin[2], SpinCodePack.Instance.currentSpin[2]));

		WWWLocated.Instance.Log(string.Format("bell Bonus:{0} + {1} = {2}  Spin:{3}", this.debugCoin[3], this.debugBellPool, this.debugCoin[3] + this.debugBellPool, 
						SpinCodePack.Instance.currentSpin[3]));
		WWWLocated.Instance.Log(string.Format("bar Bonus:{0}  Spin:{1}", this.debugCoin[4], SpinCodePack.Instance.currentSpin[4]));
		WWWLocated.Instance.Log("========================");

		WWWLocated.Instance.Log(string.Format("Normal Pool:{0}", this.debugPool));
		WWWLocated.Instance.Log(string.Format("Bell Pool:{0}", this.debugBellPool));
		WWWLocated.Instance.Log(string.Format("Abandon Pool:{0}", MyInfo.Instance.GetPool()));
		WWWLocated.Instance.Log("========================");

		int total = this.debugCoin[0] + this.debugCoin[1] + this.debugCoin[2] + this.debugCoin[3] + this.debugCoin[4] + this.debugBellPool + MyInfo.Instance.GetPool();
		WWWLocated.Instance.Log(" total:" + total);
	}

	int GetBetMulti()
	{
		// Bet in coins is the board multiplier times coins per reel: a multiplier of 8 at 10 per
		// reel gives 80. A result of 0 makes PressRun return.
		return BetSlotsCtrl.Instance.GetBetMulti() * GameInfo.Instance.GetReelPerMoney();
	}

	public bool GetAutoBetButton()
	{
		return this.autoBet;
	}

	/// <summary>
	/// Single entry point for a run press. When idle it sends a turn request and locks the board.
	/// During a spin it stops the reels early, and during a payout it breaks off the count. If a
	/// request is already pending it returns at once.
	/// </summary>
	public void PressRunReq()
	{
		if (this.pressRunReq)
			return;

		if (this.action == 0)
		{
			// Run 
			S_MSG_TURNSTART_REQ reqData = new S_MSG_TURNSTART_REQ();
			// The request carries the total bet, the eight line bets, the hold flags of reels 0 to
			// 2, the coins per reel and the room number. bet and coin are cast to short and line
			// bets to byte, so larger values are truncated.
			reqData.bet = (short)BetSlotsCtrl.Instance.GetBetMulti();

			// set linebet
			for (int i = 0; i < 8; ++i)
				reqData.linebet[i] = (byte)BetSlotsCtrl.Instance.betSlotCtrl[i].betMulti;

			reqData.hold[0] = reqData.hold[1] = reqData.hold[2] = 0;
			if (this.slotCtrls[0].hold)
				reqData.hold[0] = 1;

			if (this.slotCtrls[1].hold)
				reqData.hold[1] = 1;

			if (this.slotCtrls[2].hold)
				reqData.hold[2] = 1;

			reqData.coin = (short)GameInfo.Instance.GetReelPerMoney();
			reqData.roomNo = GameInfo.Instance.roomNum.ToString();
			NStream reqRunStart = WritePackets.WRITE_MSG_TURNSTART_REQ(reqData);
			ClientSession.Instance.WritePacket((uint)Protocol.MSG_TURNSTART_REQ, reqRunStart.Packets, reqRunStart.PacketSize);
			this.pressRunReq = true;
			BetSlotsCtrl.Instance.active = false;
			this.pressRunTimer = 0.0f;
		}

		if (this.action == 1)
		{
			this.Finish();
			return;
		}

		if (this.action == 2)
		{
			eatBreak = true;
		}
	}
	
	// StartRun
	public void PressRun()
	{
		// Update calls this once the answer is in. A zero bet or a visible network error panel
		// stops it.
		int reltBet = this.GetBetMulti();
		if (reltBet == 0)
			return;

		// 네트웍 에러 발생시 슬롯을 돌릴 수 없도록
		if (this.uiExitPanel.networkErrorPanel.activeSelf)
			return;

		if (this.action == 0)
		{
			// From idle it resets, plays the bet-coin count only in normal mode (event-mode spins
			// skip it), spins, tints for the event and counts the run.
			this.GameReset();

			if (this.saveSpinIndex == SpinIndex.Spin_Normal)
			{
				int playCoin = (BetSlotsCtrl.Instance.GetBetMultiScale());
				this.betMulti = BetSlotsCtrl.Instance.GetBetMulti();
				this.StartCoroutine(this.PlayBetCoin(playCoin));
			}
			
			this.Run();
			
			// Event Effect
			this.RunEventAfter();
			this.runCount++;
			return;
		}
		
		// 완료 요구
		if (this.action == 1)
		{
			this.Finish();
			return;
		}
		
		// 코인먹기 중단
		if (this.action == 2)
		{
			eatBreak = true;
		}
	}

	void Run()
	{
		// Enters state 1, clears the board, and starts every reel with the roll sound.
		this.action = 1;
		this.eatBreak = false;
		this.textWin.text = string.Empty;

		BetSlotsCtrl.Instance.SetReset();
		BetSlotsCtrl.Instance.ReDraw();
		BetSlotsCtrl.Instance.active = false;
		
		for (int i = 0; i < this.slotCtrls.Length; ++i )
		{
			this.slotCtrls[i].Run();
		}

		AudioSource slotSound;
		slotSound = this.GetComponent<AudioSource>();
		slotSound.loop = true;
		slotSound.PlayOneShot(this.soundClipPack.roll5);

		this.holdLinePanel.SetActive(false);
		
		// Hold Count
		this.holdCount = 0;
		// holdCount records whether any of the nine reels was held for this spin.
		for (int i = 0; i < 9; ++i)
		{
			if (this.slotCtrls[i].hold)
				this.holdCount = 1;
		}
	}
	
	bool EnableRun()
	{
		// True when no reel is in action, the same test CheckUpdate makes.
		for (int i = 0; i < this.slotCtrls.Length; ++ i )
		{
			if (this.slotCtrls[i].GetAction())
				return false;
		}
		return true;
	}

	void Finish()
	{
		// Asks every reel to finish. A run press during a spin uses this.
		for (int i = 0; i < this.slotCtrls.Length; ++i )
		{
			this.slotCtrls[i].Finish();
		}
	}

	// 자동버튼을 눌렀을때
	public void PressAuto()
	{
		// Toggles auto bet and swaps the button sprite. Turning it on while idle with a nonzero
		// bet sends the first request at once.
		this.autoBet ^= true;

		// 오토온이 활성화 될때
		if (this.autoBet)
		{
			// Run Play
			this.autoButton.image.sprite = this.autoButtonSpr[1];
			if (this.action == 0)
			{
				int reltBet = this.GetBetMulti();
				if (reltBet <= 0)
					return;

				this.PressRunReq();
			}
		}
		else
		{
			this.autoButton.image.sprite = this.autoButtonSpr[0];
		}
	}

	private void OnGUI()
	{
	}

	void RunEventAfter()
	{
		// Tints the reels for the saved event mode and shows the event count plus one when
		// GetEventCount is above 1. For a count of 3 this shows 4, while RunFinish shows 3 for the
		// same count.
		bool valid = false;
		// 벨 이벤트
		if (this.saveSpinIndex == SpinIndex.Spin_Bell)
		{
			for (int i = 0; i < 9; ++i)
				this.slotCtrls[i].SetBackColor(new Color(0.65f, 0.98f, 0.98f));
			valid = true;
		}

		// 바 이벤트
		if (this.saveSpinIndex == SpinIndex.Spin_Bar)
		{
			for (int i = 0; i < 9; ++i)
				this.slotCtrls[i].SetBackColor(new Color(0.58f, 0.98f, 0.78f));
			valid = true;
		}

		// 체리 2, 3 이벤트
		if (this.saveSpinIndex == SpinIndex.Spin_Cherry2 || this.saveSpinIndex == SpinIndex.Spin_Cherry3)
		{
			for (int i = 0; i < 9; ++i)
				this.slotCtrls[i].SetBackColor(new Color(1.0f, 0.64f, 1.0f));
			valid = true;
		}

		if (valid)
		{
			// EventCount > 2 , 1 = used
			if (SpinCodePack.Instance.GetEventCount() > 1)
			{
				this.textEventCount.gameObject.SetActive(true);
				this.textEventCount.GetComponent<Text>().text = (SpinCodePack.Instance.GetEventCount() + 1).ToString();
			}
			else
			{
				this.textEventCount.gameObject.SetActive(false);
			}

		}
	}

	int GetDegreeFromValue(int score)
	{
		// Step size for the count animations by score band: under 20 gives 1, 20 to 199 gives 2,
		// 200 to 499 gives 4, 500 to 999 gives 6, 1000 to 1999 gives 10, and 2000 and up gives 20.
		int degree = 1;
		degree = 4;
		if (score < 20)
			degree = 1;
		if (score >= 20 && score < 200)
			degree = 2;
		if (score >= 200 && score < 500)
			degree = 4;
		if (score >= 500 && score < 1000)
			degree = 6;
		if (score >= 1000 && score < 2000)
			degree = 10;
		if (score >= 2000)
			degree = 20;

		return degree;
	}

	// 코인먹기 실행함수
	IEnumerator EatCoin(int score)
	{
		// Debug mode adds the score straight to the bonus and finishes the turn without animating.
		if (GameInfo.Instance.debugMode)
		{
			MyInfo.Instance.AddBonus(score);
			this.bonusText.text = MyInfo.Instance.WriteBonus();
			StartCoroutine(RunFinish());
			yield break;
		}

		if (this.autoBet)
		{
			// Auto bet shows no win message before this point, so it is shown here for 1.5
			// seconds.
			this.textWin.text = string.Format("YOU WIN {0}", score);
			yield return new WaitForSeconds(1.5f);
		}

		// check scales the score by eight over the bet multiplier. At 80 or more a random big-win
		// picture appears. For example, a score of 200 on multiplier 16 gives 100.
		int check = score * 8 / BetSlotsCtrl.Instance.GetBetMulti();
		// 큰점수에 대한 아이콘을 표시합니다
		if (check >= 80)
		{
			this.eatPicPanel.gameObject.SetActive(true);
			this.eatPicPanel.sprite = this.eatPicSpr[UnityEngine.Random.Range(0, 3)];
		}

		this.textLow.gameObject.SetActive(false);
		this.eatBreak = false;
		int save = score;

		// 느린 타입이면 줄을 셉니다
		if (!this.fast)
		{
			// 점수를 주는 단위는 500 coin : 1 win , 1000 coin : 2 win
			yield return new WaitForSeconds(0.1f);

			// Each 0.05-second step adds degree times coins per reel to the shown bonus and takes
			// degree off the shown win. For example, a score of 250 gives degree 4 and 63 steps.
			int degree = this.GetDegreeFromValue(score);

			// 보너스 코인을 획득합니다
			int bonus = MyInfo.Instance.GetBonus();
			for (int i = 0; i < score; )
			{
				yield return new WaitForSeconds(0.05f);
				if (this.eatBreak)
					break;

				bonus += degree * GameInfo.Instance.GetReelPerMoney();
				this.bonusText.text = string.Format("{0:#,0}", bonus);

				save -= degree;
				this.textWin.text = string.Format("YOU WIN {0}", save);
				this.GetComponent<AudioSource>().PlayOneShot(this.soundClipPack.oneCoin);
				i += degree;
			}
		}
		
		this.eatPicPanel.gameObject.SetActive(false);

		// The shown bonus is overwritten with the server's saved bonus plus the score in coins per
		// reel. The final figure therefore does not depend on how far the count got or whether it
		// was broken off.
		MyInfo.Instance.SetBonus(this.saveBonus + score * GameInfo.Instance.GetReelPerMoney());
		this.bonusText.text = MyInfo.Instance.WriteBonus();
		this.textWin.text = string.Empty;

		this.textLow.gameObject.SetActive(true);

		// Finish 
		StartCoroutine(RunFinish());
	}


	// Bet Coin Animation
	IEnumerator PlayBetCoin(int score)
	{
		// Debug Test
		if (GameInfo.Instance.debugMode)
		{
			// Debug mode takes the bet from MyInfo directly and skips the animation.
			MyInfo.Instance.AddCoin(-score);
			this.coinText.text = MyInfo.Instance.WriteCoin();
			yield break;
		}
		
		// The step grows with the bet in bands of 16: under 16 gives 1, 16 to 31 gives 2, and so
		// on up to 8 at 96 and above. Total and step are then scaled by coins per reel. For
		// example, a bet of 40 at 10 per reel counts down 400 in steps of 30, which takes 14
		// steps.
		int degree = 1;
		if (score >= 16 && score < 32)
			degree = 2;

		if (score >= 32 && score < 48)
			degree = 3;

		if (score >= 48 && score < 64)
			degree = 4;

		if (score >= 64 && score < 80)
			degree = 5;

		if (score >= 80 && score < 96)
			degree = 6;

		if (score >= 96)
			degree = 8;

		// Bet Score 
		score *= GameInfo.Instance.GetReelPerMoney();
		degree *= GameInfo.Instance.GetReelPerMoney();

		int coin = 0;
		// The count starts from MyInfo's coin, and its result is replaced by the server's saveCoin
		// afterwards.
		coin = MyInfo.Instance.GetCoin();

		// Eat Time
		for (int i = 0; i < score; )
		{
			yield return new WaitForSeconds(0.05f);
			coin -= degree;
			this.coinText.text = string.Format("{0:#,0}", coin);
			i += degree;
		}

		// Write Coin 
		MyInfo.Instance.SetCoin(this.saveCoin);
		this.coinText.text = MyInfo.Instance.WriteCoin();
	}

	private void SetPool()
	{
		// saveThisPool above zero stores the pool from the answer and shows it with the pool
		// sound.
		if (this.saveThisPool > 0)
		{
			MyInfo.Instance.SetPool(this.savePool);
			this.textPool.text = MyInfo.Instance.GetPool().ToString();

			AudioSource slotSound;
			slotSound = this.GetComponent<AudioSource>();
			slotSound.PlayOneShot(this.soundClipPack.pool7);
		}
	}

	// 풀 먹기 함수  ( 모드에 따라 풀을 역순으로 하지 않습니다)
	IEnumerator EatPool(int score)
	{
		// Debug mode empties the pool and adds the unscaled score to the bonus.
		if (GameInfo.Instance.debugMode)
		{
			MyInfo.Instance.SetPool(0);
			MyInfo.Instance.AddBonus(score);
			this.bonusText.text = MyInfo.Instance.WriteBonus();
			yield break;
		}

		int save = score;
		// degree counts the pool label down, and degree2, taken from the score scaled by coins per
		// reel, steps the bonus label up. Both run for the same number of steps. For example, a
		// pool of 300 at 10 per reel gives degree 4, degree2 20 and 75 steps.
		int degree = this.GetDegreeFromValue(score);
		int degree2 = this.GetDegreeFromValue(score * GameInfo.Instance.GetReelPerMoney());
		// 보너스 코인을 획득합니다
		int bonus = MyInfo.Instance.GetBonus();
		for (int i = 0; i < score; )
		{
			yield return new WaitForSeconds(0.05f);
			bonus += degree2;
			this.bonusText.text = string.Format("{0:#,0}", bonus);

			save -= degree;
			this.textPool.text = string.Format("{0}", save);
			this.GetComponent<AudioSource>().PlayOneShot(this.soundClipPack.oneCoin);
			i += degree;
		}

		// Afterwards the pool is zeroed and the scaled amount is added to MyInfo's bonus, so the
		// final label comes from MyInfo, not from the count.
		MyInfo.Instance.SetPool(0);
		MyInfo.Instance.AddBonus(score * GameInfo.Instance.GetReelPerMoney());
		this.bonusText.text = MyInfo.Instance.WriteBonus();
	}

	// OutCome Coin 
	private void ChargeCoinMoney(int coin, int money)
	{
		// Callback from SpinCodePack. For each positive amount it writes a line to the chat box
		// and refreshes that label from MyInfo rather than from the passed amounts.
		string chargeString = string.Empty;

		if (coin > 0)
		{
			chargeString = string.Format("코인충전 {0}", GameInfo.GetMoneyString(coin));
			chatBox.WriteSelf(2, chargeString);

			// Coin Money
			this.coinText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetCoin());
		}

		if (money > 0)
		{
			chargeString = string.Format("머니충전 {0}", GameInfo.GetMoneyString(money));
			chatBox.WriteSelf(2, chargeString);

			// Bonus Money
			this.bCoinText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetMoney());
		}
	}
}
