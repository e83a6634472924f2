/*
 * Runs a four-reel slot screen from server messages. The spin button sends a turn-start request,
 * and ReadPacket handles the answer: it stores the returned balances and hands the item and score
 * to PressReel. PressReel sets each reel's final symbols, starts the reels and animates the bet.
 * ReelWait then waits for every reel to stop, blinks the winning lines and counts up any win.
 * While play is true it sends the next request, so spins repeat until the button is pressed again.
 * The action flag is shared across these steps and blocks a new spin or a coin change while the
 * reels turn.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class STReelCtrl : TCPPacket {
	public STReelOneCtrl[] reelCtrl;
	public Image backColorImg;
    public GameObject[] resultLines;
	/// <summary>
	/// One blinking coroutine per result line (top, middle, bottom). A null entry means that line
	/// is idle, which lets OffLine skip it.
	/// </summary>
	Coroutine[] lineCoro = new Coroutine[3];
	bool action = false;
	bool top=false, middle=false, bottom=false;
	int gameScore = 0;
	Transform winPanel;
	Text winScoreText;
	Text giftText;
	Text coinText;
	Text moneyText;
	Text roomText;
	Text multiText;
	Text fevText;
	public Sprite[] buttonSpr;
	Image spinButtonImg;
	Text spinButtonText;
	bool play=false;
	/// <summary>
	/// Balances from the last turn answer. They are held until the bet and win animations finish
	/// and then written to MyInfo as the final values.
	/// </summary>
	int saveCoin,saveMoney,saveBonus,saveBaedang;
	int gameMode;
	public GameObject subMenuPanel;
	public UIExitPanel exitPanel;
	public SoundClipPack soundClipPack;
	public GameObject noticeMsgPanel;
	public Text noticeMsgText;
	public AudioClip[] eatAudioSounds;
	/// <summary>
	/// Index into eatAudioSounds for the current win. -1 means no sound, and it is reset after each
	/// use.
	/// </summary>
	int soundNum=-1;
	ReadPackets rPackets = new ReadPackets();

	void Start () {
		Transform can = GameObject.Find("Canvas").transform;
		Transform ui = can.FindChild("UI");
		winPanel = ui.FindChild("WinPanel");
		winScoreText = winPanel.FindChild("Score").GetComponent<Text>();
		Transform coins = ui.FindChild("Coins");
		giftText = coins.FindChild("Gift").GetComponent<Text>();
		coinText = coins.FindChild("Coin").GetComponent<Text>();
		moneyText = coins.FindChild("Money").GetComponent<Text>();
		multiText = coins.FindChild("Multi").GetComponent<Text>();
		fevText = coins.FindChild("Fev").GetComponent<Text>();
		roomText = coins.FindChild("Room").GetComponent<Text>();
		
		Transform btns = ui.FindChild("Buttons");
		spinButtonImg = btns.FindChild("SpinButton").GetComponent<Image>();
		spinButtonText = btns.FindChild("SpinButton").GetChild(0).GetComponent<Text>();
		spinButtonText.text = "Start";

		giftText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetBonus());
		coinText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetCoin());
		moneyText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetMoney());
		multiText.text = "1";
		fevText.text = GameInfo.Instance.feverLast.ToString();
		roomText.text = GameInfo.Instance.roomStr + " - " + (GameInfo.Instance.roomNum+1).ToString();
	}

	/// <summary>
	/// Polls MyInfo flags that ReadPacket sets, so notices and forced exits act on the next frame.
	/// Clearing each flag right away means the notice shows once and only one logout coroutine
	/// starts.
	/// </summary>
	void Update () {
		if(MyInfo.Instance.noticeMsg.Length > 1){
			noticeMsgPanel.SetActive(true);
			noticeMsgText.text = MyInfo.Instance.noticeMsg;
			MyInfo.Instance.noticeMsg = string.Empty;
		}
		if(MyInfo.Instance.forceUserExit){
			StartCoroutine(ILogOut());
			MyInfo.Instance.forceUserExit = false;
		}
	}

	/// <summary>
	/// Sends the logout request with the user id, waits for the response and then quits, whatever
	/// the response holds.
	/// </summary>
	IEnumerator ILogOut(){
		string logoutUrl = string.Format("{0}?user_id={1}",WWWLocated.Instance.logout,MyInfo.Instance.userID);
		WWW www2 = new WWW( logoutUrl);
		yield return www2;
		Application.Quit();
	}

	/// <summary>
	/// Maps the multiplier to a background tint. Any value other than 1, 2, 3, 5 or 10 leaves it
	/// black.
	/// </summary>
	void SetBackColor(int multi){
		Color bc = new Color(0,0,0);
		if(multi==1){
			bc = Color.white;
		}
		if(multi==2){
			bc = Color.green;
		}
		if(multi==3){
			bc = new Color(0.16470589f, 0.16470589f, 0.92156863f);
		}
		if(multi==5){
			bc = new Color(1,0.30980393f,0.30980393f);
		}
		if(multi==10){
			bc = new Color(1,0,1);
		}
		backColorImg.color = bc;
	}

	public  override void ReadPacket(uint protocol, byte[] packet, uint length)
	{
		switch ( protocol) 
		{
		case (uint)Protocol.MSG_TURNSTART_37ST_ANS:
			S_MSG_TURNSTART_37ST_ANS turnAns = rPackets.READ_MSG_TURNSTART_37ST_ANS(packet);
			// Result 3 opens the coin-change window only when a bonus balance exists.
			// PressChangeCoin still applies its own guards.
			if(turnAns.result==3){
				if(MyInfo.Instance.GetBonus() > 0){
					PressChangeCoin();
				}
			}
			// The balances are stored now but shown only when PlayBetCoin and EatCoin finish, so
			// the counters animate from the old values.
			if(turnAns.result==1){
				saveCoin = turnAns.coin;
				saveMoney = turnAns.money;
				saveBonus = turnAns.gift;
				saveBaedang = turnAns.baedang;
				gameMode = turnAns.gameMode;
				fevText.text = turnAns.fev.ToString();
				Debug.Log("GameItem: "+turnAns.item);
				PressReel(turnAns.item,turnAns.score);
			}
			break;
		case (uint)Protocol.MSG_REQUESTCHARGE_NTF:       
			S_MSG_REQUESTCHARGE_NTF chargeNtf = rPackets.READ_MSG_REQUESTCHARGE_NTF(packet);
			// The notice only asks the client to request the charge. The balances arrive later in
			// MSG_REQUESTCHARGE_ANS.
			if(chargeNtf.result==1){
				NStream chargeReq = WritePackets.WRITE_REQUESTCHARGE_REQ(MyInfo.Instance.userID);
				ClientSession.Instance.WritePacket((uint)Protocol.MSG_REQUESTCHARGE_REQ, chargeReq.Packets, chargeReq.PacketSize);
			}
			break;
		case (uint)Protocol.MSG_REQUESTCHARGE_ANS:
			S_MSG_REQUESTCHARGE_ANS chargeAns = rPackets.READ_MSG_REQUESTCHARGE_ANS(packet);
			MyInfo.Instance.SetMoney( chargeAns.money);
			MyInfo.Instance.SetCoin(chargeAns.coin);
			MyInfo.Instance.SetBonus(chargeAns.gift);
			coinText.text = GameInfo.GetMoneyString(chargeAns.coin);
			moneyText.text = GameInfo.GetMoneyString(chargeAns.money); 
			giftText.text = GameInfo.GetMoneyString(chargeAns.gift);
			
			break;
		case (uint)Protocol.MSG_STATUS_NTF:       // 강제 종료
			S_MSG_STATUS_NTF statusData = rPackets.READ_MSG_STATUS_NTF(packet);
			Debug.Log("Msg Status:"+statusData.is_out+","+statusData.gongji_memo);
			if(statusData.is_out==0) MyInfo.Instance.forceUserExit = false;
			else MyInfo.Instance.forceUserExit = true;
			
			if(statusData.is_say==0) MyInfo.Instance.chatEnable = false;
			else MyInfo.Instance.chatEnable = true;
			
			if(statusData.is_gift==0) MyInfo.Instance.giftChangeEnable = false;
			else MyInfo.Instance.giftChangeEnable = true;
			
			// A memo of "0" means no notice. "$$" stands for a line break.
			if(statusData.gongji_memo != "0"){
				MyInfo.Instance.noticeMsg = statusData.gongji_memo.Replace("$$", "\n");
			}
			
			if(statusData.status==1) ClientSession.Instance.SetError(1);
			break;
		case (uint)Protocol.MSG_MONEY2COIN_ANS:
			S_MSG_MONEY2COIN_ANS mcans = rPackets.READ_MSG_MONEY2COIN_ANS(packet);
			MyInfo.Instance.SetCoin(mcans.coin);
			MyInfo.Instance.SetMoney(mcans.money);
			coinText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetCoin());
			moneyText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetMoney());
			GetComponent<AudioSource>().PlayOneShot(soundClipPack.insertCoin);
			break;
		}
	}

	/// <summary>
	/// Toggles the line every 0.5 s. The ten-step loop repeats forever, so only StopCoroutine in
	/// OffLine ends it.
	/// </summary>
	IEnumerator LineDraw(int off){
		while(true){
			for(int i=0;i<10;i++){
				if(i%2 == 0){
					resultLines[off].SetActive(true);
				}else{
					resultLines[off].SetActive(false);
				}
				yield return new WaitForSeconds(0.5f);
			}
		}
	}

	void OffLine(){
		for(int i=0;i<3;i++){
			if(lineCoro[i]!=null){
				StopCoroutine(lineCoro[i]);
				resultLines[i].SetActive(false);
				lineCoro[i]=null;
			}
		}
	}

	/// <summary>
	/// Checks every frame until all four reels report GetAction false. The action flag is cleared
	/// as soon as they stop, before the one-second pause and the win display.
	/// </summary>
	IEnumerator ReelWait(){
		while(true){
			bool ok = true;
			for(int i=0;i<4;i++){
				if(reelCtrl[i].GetAction()){
					ok = false;
					break;
				}
			}
			if(ok==true){
				action = false;
				yield return new WaitForSeconds(1.0f);
				// top, middle and bottom were filled by GetReelArray in PressReel.
				if(top){
					lineCoro[0] = StartCoroutine(LineDraw(0));
				}
				if(middle){
					lineCoro[1] = StartCoroutine(LineDraw(1));
				}
				if(bottom){
					lineCoro[2] = StartCoroutine(LineDraw(2));
				}
				if(gameScore > 0){
					if(soundNum >= 0){
						GetComponent<AudioSource>().PlayOneShot(eatAudioSounds[soundNum]);
					}
					soundNum = -1;
					// Waits for the whole count-up before the lines go off and the next turn is
					// requested.
					yield return StartCoroutine(EatCoin(gameScore));
				}

				OffLine();
				// play is still true only if the spin button was not switched back to "Start"
				// during this spin, so this continues the automatic loop.
				if(play){
					NStream ns = WritePackets.WRITE_TURNSTART_37ST_REQ(GameInfo.Instance.roomNum.ToString());
					ClientSession.Instance.WritePacket((uint)Protocol.MSG_TURNSTART_37ST_REQ, ns.Packets, ns.PacketSize);
					Debug.Log("37ST_REQ");
				}
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Ignored while a spin is running. With score 0 an empty item string goes to GetReelArray
	/// instead of the server's item.
	/// </summary>
	public void PressReel(string item,int score){
		if(action) return;
		OffLine();
		action = true;
		string item37 = string.Empty;
		if(score > 0){
			item37 = item;
		}

		int[] resultreel = GetComponent<STReelResultCode>().GetReelArray(item37,out top,out middle,out bottom);
		soundNum = GetComponent<STReelResultCode>().getSound(item37);

		// resultreel is laid out with the multiplier at [0] and the rows from [2]: [2..5] top,
		// [6..9] middle, [10..13] bottom, one per reel. For example, reel 1 gets [3], [7] and
		// [11]. This must run before Play, because Play keeps these slots and saves them as the
		// next spin's starting rows.
		reelCtrl[0].SetLastNumber(resultreel[2],resultreel[6],resultreel[10]);
		reelCtrl[1].SetLastNumber(resultreel[3],resultreel[7],resultreel[11]);
		reelCtrl[2].SetLastNumber(resultreel[4],resultreel[8],resultreel[12]);
		reelCtrl[3].SetLastNumber(resultreel[5],resultreel[9],resultreel[13]);
		// In game mode 1 the server's baedang value replaces the multiplier from the result table.
		if(gameMode==1){
			resultreel[0] = saveBaedang;
		}

		SetBackColor(resultreel[0]);
		multiText.text = resultreel[0].ToString();
		
		// The bet count-down runs at the same time as the reels spin.
		StartCoroutine(PlayBetCoin(GameInfo.Instance.roomDivCoin[GameInfo.Instance.roomDiv]));
		gameScore = score;
		
		Debug.Log("RoomCoin:"+GameInfo.Instance.roomDivCoin[GameInfo.Instance.roomDiv]+","+GameInfo.Instance.roomDiv);
		
		for(int i=0;i<4;i++){
			reelCtrl[i].Play();
		}
		StartCoroutine(ReelWait());
	}

	/// <summary>
	/// The button label doubles as the state. "Start" starts the loop, but only when no spin is
	/// running. "Stop" just clears play, so the current spin finishes and ReelWait sends no further
	/// request.
	/// </summary>
	public void PressSpinButton(){
		if(spinButtonText.text == "Start"){
			if(!action){
				spinButtonText.text = "Stop";
				play = true;
				NStream ns = WritePackets.WRITE_TURNSTART_37ST_REQ(GameInfo.Instance.roomNum.ToString());
				ClientSession.Instance.WritePacket((uint)Protocol.MSG_TURNSTART_37ST_REQ, ns.Packets, ns.PacketSize);
				spinButtonImg.sprite = buttonSpr[1];
			}
		}else{
			spinButtonText.text = "Start";
			play = false;
			spinButtonImg.sprite = buttonSpr[0];
		}
	}

	public void PressSubMenu(){
		if(!subMenuPanel.activeSelf){
			subMenuPanel.SetActive(true);
		}else{
			subMenuPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Step size for the win count-up, chosen so large wins finish in a reasonable number of 0.05 s
	/// steps. For example, 350 gives step 4 and 88 steps, about 4.4 s, while anything under 20
	/// counts one at a time.
	/// </summary>
	int GetDegreeFromValue(int score){
		int degree = 4;
		if(score < 20){
			degree = 1;
		}
		if(score >= 20 && score < 200){
			degree = 2;
		}
		if(score >= 200 && score < 500){
			degree = 4;
		}
		if(score >= 500 && score < 1000){
			degree = 6;
		}
		if(score >= 1000 && score < 2000){
			degree = 10;
		}
		if(score >= 2000 && score < 10000){
			degree = 20;
		}
		if(score >= 10000 && score < 100000){
			degree = 100;
		}
		if(score >= 100000){
			degree = 1000;
		}
		return degree;
	}

	/// <summary>
	/// Shows the win panel and ticks the bonus display up by degree times the per-reel money rate
	/// on each step. At the end the animated figure is replaced by saveBonus from the server.
	/// </summary>
	IEnumerator EatCoin(int score){
		winPanel.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.1f);

		int save = score;
		int degree = GetDegreeFromValue(score);
		int bonus = MyInfo.Instance.GetBonus();
		for(int i=0;i<score;i+=degree){
			yield return new WaitForSeconds(0.05f);
			bonus += (degree * GameInfo.Instance.GetReelPerMoney());
			giftText.text = string.Format("{0:#,0}", bonus);
			save -= degree;
			winScoreText.text = string.Format("{0}",save);
			GetComponent<AudioSource>().PlayOneShot(soundClipPack.oneCoin);
		}
		MyInfo.Instance.SetBonus(saveBonus);
		giftText.text = MyInfo.Instance.WriteBonus();
		winPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Counts the shown coin total down by the bet, then writes the server's coin and money. For
	/// example, a bet of 100 uses step 4, so 25 steps of 0.05 s.
	/// </summary>
	IEnumerator PlayBetCoin(int bcoin){
		int degree = 1;
		int score = bcoin;
		if(score <= 10) degree = 1;
		if(score > 10 && score <= 30) degree = 1;
		if(score > 30 && score <= 50) degree = 2;
		if(score > 50 && score <= 100) degree = 4;
		if(score > 100 && score <= 200) degree = 8;
		int coin=0;
		coin = MyInfo.Instance.GetCoin();
		for(int i=0;i<score;i+=degree){
			yield return new WaitForSeconds(0.05f);
			coin -= degree;
			coinText.text = string.Format("{0:#,0}", coin);
		}
		MyInfo.Instance.SetCoin(saveCoin);
		MyInfo.Instance.SetMoney(saveMoney);
		moneyText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetMoney());
		coinText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetCoin());
	}

	public void PressMainMenu(){
		exitPanel.WindowOpen();
	}

	/// <summary>
	/// Checks the local balance before asking the server. The coin and money update arrives in
	/// MSG_MONEY2COIN_ANS.
	/// </summary>
	public void PressMoneyToCoin100(){
		if(MyInfo.Instance.GetMoney()>=100){
			NStream ns = WritePackets.WRITE_MSG_MONEY2COIN_REQ(100);
			ClientSession.Instance.WritePacket((uint)Protocol.MSG_MONEY2COIN_REQ, ns.Packets, ns.PacketSize);
		}
	}
	
	public void PressMoneyToCoin1000(){
		if(MyInfo.Instance.GetMoney()>=1000){
			NStream ns = WritePackets.WRITE_MSG_MONEY2COIN_REQ(1000);
			ClientSession.Instance.WritePacket((uint)Protocol.MSG_MONEY2COIN_REQ, ns.Packets, ns.PacketSize);
		}
	}
	
	public void PressMoneyToCoinAllin(){
		if(MyInfo.Instance.GetMoney()>0){
			// -1 is sent in place of an amount for the all-in conversion.
			NStream ns = WritePackets.WRITE_MSG_MONEY2COIN_REQ(-1);
			ClientSession.Instance.WritePacket((uint)Protocol.MSG_MONEY2COIN_REQ, ns.Packets, ns.PacketSize);
		}
	}
	
	public void PressChangeCoin(){
		// Blocked while the reels spin, and when outcomeEnable is off.
		if(action) return;
		if(!MyInfo.Instance.outcomeEnable) return;
		UICoinChange ucc = FindObjectOfType<UICoinChange>();
		ucc.Open();
	}
}
