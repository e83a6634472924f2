/*
 * Runs the double-up round after a win: GameInit deals a shuffled 48-card deck, the player calls
 * SMALL or BIG, and CheckSmallBig reveals a card, then either doubles the stake or ends the game.
 * Which card is revealed depends on the round number against winDegree, unless the pre-shown open
 * card is due. takeState switches the buttons between calling (0) and TAKE/D-UP (1). A loss, a
 * take or a fifth round each send MSG_DOUBLEUP_RESULT, close the panel and start
 * slotsCtrl.RunFinish.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class CrDoubleUp : MonoBehaviour 
{	
	public Sprite[] womanSpr;
	public Sprite[] cardsSpr;
	public SoundClipPack soundPack;
	public Text gameBonusText;
	public Text startCoinText;
	public Text smallBigText;
	public Text winText;
	public Text creditText;
	public Text oddsText;
	public GameObject buttonPanel;
	public Text takeButton;
	public Text upButton;
	public Image womanImg;
	public FSlotsCtrl slotsCtrl;
	public GameObject chatBox;

	/// <summary>
	/// Rounds 1 to winDegree reveal a card of the called kind and later rounds reveal the other
	/// kind; not kept by Unity serialization.
	/// </summary>
	[System.NonSerialized]
	public short winDegree = 0;
	/// <summary>
	/// Filled by Start from Card1 to Card5 under Panel, which GameInit and the draw methods need.
	/// </summary>
	Transform[] upCards = new Transform[5];
	Transform[] downCards = new Transform[5];

	List<int> allCardBuffer = new List<int>();							//리얼카드의 내부 버퍼
	List<int> downCardBuffer = new List<int>();							//임시 버퍼로 쓰인다. 0 ~ 4번까지의 랜덤 카드

	/// <summary>
	/// Rounds played, 0 to 5; DrawUpCard hides that many leading up cards.
	/// </summary>
	int roundState = 0;
	/// <summary>
	/// Drops by one per round; from 0 to 3 it puts openCardNum face up at index 3 - openState, and
	/// at -1 that card becomes the revealed one.
	/// </summary>
	int openState = 0;
	int openCardNum = 0;
	int resultCardNum = 0;
	int startCoin = 0;
	int resultCoin = 0;

	/// <summary>
	/// 0 lets SMALL/BIG act and 1 lets TAKE/D-UP act; ToggleText flashes labels to match.
	/// </summary>
	int takeState = 0;
	/// <summary>
	/// If set, EatCoin ends the count-up early but still credits the full score.
	/// </summary>
	bool eatBreak = false;
	Coroutine toggleRoutine = null;

	public enum CardShape
	{ 		
		CLOVER = 0,
		HEART,
		DIA,
		SPADE,
	}
	
	void Start () 
	{
		Transform panel = transform.FindChild("Panel");

		Transform ups = panel.FindChild("UpCards");
		for(int i = 1; i <= 5; i++)
		{
			upCards[i-1] = ups.FindChild("Card" + i.ToString());
		}

		Transform downs = panel.FindChild("DownCards");
		for(int i = 1; i <= 5; i++)
		{
			downCards[i-1] = downs.FindChild("Card" + i.ToString());
		}
	}
	
	void Update () 
	{
	}

	/// <summary>
	/// In-place Fisher-Yates shuffle.
	/// </summary>
	void Shuffle(int[] a)
	{
		for(int i = a.Length - 1; i > 0; i--)
		{
			int randomIndex = Random.Range(0, i + 1);
			int temp = a[i];
			
			a[i] = a[randomIndex];
			a[randomIndex] = temp;
		}
	}

	public void GameInit(int startcoin)
	{
		//임시 채팅씬을 GameInit()에서 꺼준다
		chatBox.SetActive(false);

		Transform panel = transform.FindChild("Panel");
		panel.gameObject.SetActive(true);

		roundState = 0;
		resultCoin = 0;
		startCoin = startcoin;
		
		//Init
		downCardBuffer.Clear();
		allCardBuffer.Clear();

		// Card id is shape*13 + rank; rank 6 is skipped in every shape, leaving 48 ids, e.g. 19
		// (shape 1, rank 6) is left out.
		int[] temp = new int[ 48 ];
		int count = 0;
		for(int i = 0; i < 52; i++)
		{
			int shape = i / 13;
			int num = i - shape * 13;
			if(num == 6) continue;
			
			temp[count++] = i;
		}
		Shuffle(temp);
		
		// Five cards start the down row and the other 43 form the pile.
		for(int i = 0; i < 5; i++)
		{
			downCardBuffer.Add(temp[i]);
		}
		
		for(int i = 5; i < 48; i++)
		{
			allCardBuffer.Add(temp[i]);
		}
		
		openState = Random.Range(0,4);
		openCardNum = allCardBuffer[0];
		allCardBuffer.RemoveAt(0);
		resultCardNum = allCardBuffer[0];
		allCardBuffer.RemoveAt(0);
		
		startCoinText.text = startcoin.ToString();
		oddsText.text = startcoin.ToString();
		
		takeState = 0;
		eatBreak = false;

		womanImg.sprite = womanSpr[0];
		
		DrawDownCard();
		DrawUpCard();
		
		winText.gameObject.SetActive(false);
		
		creditText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetBonus());
		buttonPanel.SetActive(true);
		
		toggleRoutine = StartCoroutine(ToggleText());
	}
	
	/// <summary>
	/// Shows downCardBuffer entries 0 to 4; CheckSmallBig inserts each revealed card at 0.
	/// </summary>
	void DrawDownCard()
	{
		for(int i = 0; i < 5; i++)
		{
			int index = downCardBuffer[i];	
			downCards[i].GetComponent<Image>().sprite = cardsSpr[index];
		}
	}
	
	void DrawUpCard()
	{
		for(int i = 0; i < 5; i++)
		{
			upCards[i].gameObject.SetActive(true);
			// Sprite 52, after the 52 faces, is used for each covered card.
			upCards[i].GetComponent<Image>().sprite = cardsSpr[ 52 ];
		}
		
		for(int i = 0; i < roundState; i++)
		{
			upCards[i].gameObject.SetActive(false);
		}
		
		// For example, openState 2 opens index 1; the next round openState 1 opens index 2 while
		// index 0 is hidden.
		int y = 0;
		if(openState == 0) y = 3;
		if(openState == 1) y = 2;
		if(openState == 2) y = 1;
		if(openState == 3) y = 0;
		
		if(openState >= 0)
		{
			upCards[y].GetComponent<Image>().sprite = cardsSpr[ openCardNum ];
		}
		
		// At -1 the open card sits in slot 4, the slot CheckSmallBig reveals into.
		if(openState == -1)
		{
			upCards[4].GetComponent<Image>().sprite = cardsSpr[ openCardNum ];
		}
		else
		{
			upCards[4].GetComponent<Image>().sprite = cardsSpr[ 52 ];
		}
	}
	
	/// <summary>
	/// type 0 calls SMALL and 1 calls BIG.
	/// </summary>
	IEnumerator CheckSmallBig(int type)
	{
		buttonPanel.SetActive(false);
		
		int cardnum = 0;
		if(openState == -1)
		{
			cardnum = openCardNum;
		}
		else
		{
			//Get Card
			bool correct = false;
			// For example, with winDegree 2, rounds 1 and 2 get the called kind and round 3 gets
			// the opposite, so that call loses.
			if( roundState + 1 <= winDegree )
				correct = true;
			
			if(type == 0)
			{
				if(correct == true)
				{
					cardnum = SelectAdoptCard(0);
				}
				else 
				{
					cardnum = SelectAdoptCard(1);
				}
			}
			if(type == 1)
			{
				if(correct == true)
				{
					cardnum = SelectAdoptCard(1);
				}
				else 
				{
					cardnum = SelectAdoptCard(0);
				}
			}
		}
		
		upCards[4].GetComponent<Image>().sprite = cardsSpr[cardnum];
		
		//Game Judge
		int win = 0;
		// A rank below 6 is SMALL and above 6 is BIG; win 1 pays and win 2 loses.
		int shape = cardnum / 13;
		int cnum = cardnum - shape * 13;
		if(cnum == 6) smallBigText.text = "EVEN";
		else if(cnum < 6) 
		{
			smallBigText.text = "SMALL";
			if(type == 0)win = 1;
			else win = 2;
		}
		else if(cnum > 6) 
		{
			smallBigText.text = "BIG";
			if(type == 1) win = 1;
			else win = 2;
		}

		AudioSource asource = GetComponent<AudioSource>();
		if(win == 1)
		{
			winText.text = "WIN";
			womanImg.sprite = womanSpr[roundState];
			asource.PlayOneShot(soundPack.doubleUpSuccess);
		}
		if(win == 2) 
		{
			winText.text = "LOSE";
			asource.PlayOneShot(soundPack.doubleUpFail);
		}
		if(win == 0) winText.text = "EVEN";
		
		smallBigText.gameObject.SetActive(true);
		winText.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(2.0f);
		
		// A loss reports round roundState+1 with 0 and pays nothing.
		if(win == 2)
		{
			NStream ns = WritePackets.WRITE_MSG_DOUBLEUP_RESULT((short)(roundState + 1), 0);
			ClientSession.Instance.WritePacket((uint)Protocol.MSG_DOUBLEUP_RESULT, ns.Packets, ns.PacketSize);
			
			Transform panel = transform.FindChild("Panel");
			panel.gameObject.SetActive(false);
			
			StartCoroutine( SpinCodePack.Instance.SetLog(null, 0, 0, 0, string.Empty) );

			//임시 채팅
			chatBox.SetActive(true);
			
			StartCoroutine(slotsCtrl.RunFinish());
			
			yield break;
		}
		
		buttonPanel.SetActive(true);
		takeState = 1;
		
		downCardBuffer.Insert(0, cardnum);
		
		winText.gameObject.SetActive(false);
		if(win == 1)
		{
			// The stake doubles on each win, e.g. startCoin 100 gives 200, then 400.
			if(resultCoin == 0)
				resultCoin = startCoin * 2;
			else
				resultCoin = resultCoin * 2;
			
			oddsText.text = resultCoin.ToString();
			
			toggleRoutine = StartCoroutine(ToggleText());
		}
		
		openState--;
		roundState++;
		
		//완료
		if(roundState > 4)
		{
			// As a take does: the buttons go and the toggling stops while the payout runs.
			Stop();
			buttonPanel.SetActive(false);
			// Five wins add startCoin*50 to the doubled stake, e.g. startCoin 10 with resultCoin
			// 320 pays 820.
			int score = startCoin * 50 + resultCoin;
			StartCoroutine( EatCoin( score ) );
			yield break;
		}
		womanImg.sprite = womanSpr[roundState];
		DrawUpCard();
		DrawDownCard();
	}
	
	/// <summary>
	/// Takes the first pile card below rank 6 (type 0) or above it (type 1); with no match, at
	/// stays 0 and the pile front is used.
	/// </summary>
	int SelectAdoptCard(int type)
	{
		int at = 0;
		for(int i = 0; i < allCardBuffer.Count; i++)
		{
			int shape = 0;
			int cnum = 0;
			
			int card = allCardBuffer[i];
			shape = card / 13;
			cnum = card - shape * 13;
			
			if(type == 0)
			{
				if(cnum < 6)
				{
					at = i;
					break;
				}
			}
			else if(type == 1)
			{
				if(cnum > 6)
				{
					at = i;
					break;
				}
			}
		}
		
		int num = allCardBuffer[at];
		allCardBuffer.RemoveAt(at);
		
		return num;
	}
	
	/// <summary>
	/// Stops the flashing and blanks the text; each button calls it before acting.
	/// </summary>
	void Stop()
	{
		if(toggleRoutine != null)
		{
			StopCoroutine( toggleRoutine );
			toggleRoutine = null;
		}
		smallBigText.text = string.Empty;
	}

	public void PressSmall()
	{
		if(takeState == 0)
		{
			Stop();
			StartCoroutine( CheckSmallBig(0) );
		}	
	}
	
	public void PressBig()
	{
		if(takeState == 0)
		{
			Stop();
			StartCoroutine( CheckSmallBig(1) );
		}
	}
	
	public void PressTakeButton()
	{
		if(takeState == 1)
		{
			Stop();
			buttonPanel.SetActive(false);
			int score = resultCoin;
			StartCoroutine( EatCoin( score ) );
		}	
	}
	
	/// <summary>
	/// Goes back to calling and restores the buttons after WaitTake's 0.5 s.
	/// </summary>
	public void PressUpButton()
	{
		if(takeState == 1)
		{
			Stop();
			takeState = 0;
			buttonPanel.SetActive(false);
			
			toggleRoutine = StartCoroutine(ToggleText());
			StartCoroutine( WaitTake() );
		}
	}

	IEnumerator WaitTake()
	{
		yield return new WaitForSeconds(0.5f);
		buttonPanel.SetActive(true);
	}

	/// <summary>
	/// Step size by score band, e.g. 250 gives 10; scores under 30, or 1,000,000 and up, give 1.
	/// </summary>
	int GetDegreeFromValue(int score)
	{
		int fin = 1;
		if(score >= 30 && score < 100) fin = 2;
		if(score >= 100 && score < 200) fin = 5;
		if(score >= 200 && score < 500) fin = 10;
		if(score >= 500 && score < 1000) fin = 20;
		if(score >= 1000 && score < 5000) fin = 50;
		if(score >= 5000 && score < 10000) fin = 100;
		if(score >= 10000 && score < 100000) fin = 500;
		if(score >= 100000 && score < 1000000) fin = 1000;
		
		return fin;
	}

	/// <summary>
	/// Reports roundState with 1, then raises the shown credit one step every 0.05 s. Only the
	/// AddBonus after the loop credits the real amount, score times GetReelPerMoney; a score of 250
	/// takes 25 steps.
	/// </summary>
	IEnumerator EatCoin(int score)
	{
		NStream ns = WritePackets.WRITE_MSG_DOUBLEUP_RESULT((short)roundState, 1);
		ClientSession.Instance.WritePacket((uint)Protocol.MSG_DOUBLEUP_RESULT, ns.Packets, ns.PacketSize);
		
		int save = score;
		int degree = GetDegreeFromValue(score);
		
		int bonus = MyInfo.Instance.GetBonus();

		for(int i = 0; i < score; )
		{
			yield return new WaitForSeconds(0.05f);
			
			if(eatBreak == true) break;
			
			bonus += ( degree * GameInfo.Instance.GetReelPerMoney() );
			creditText.text = string.Format( "{0:#,0}", bonus);
			
			save -= degree;
			oddsText.text = string.Format("{0}", save);
			
			GetComponent<AudioSource>().PlayOneShot(soundPack.oneCoin);
			
			i += degree;
		}
		MyInfo.Instance.AddBonus(score * GameInfo.Instance.GetReelPerMoney());
		gameBonusText.text =  MyInfo.Instance.WriteBonus();
		
		Transform panel = transform.FindChild("Panel");
		panel.gameObject.SetActive(false);
		
		//임시 채팅
		chatBox.SetActive(true);

		StartCoroutine( SpinCodePack.Instance.SetLog(null, 0, 0, 0, string.Empty) );

		StartCoroutine(slotsCtrl.RunFinish());
	}
	
	/// <summary>
	/// Flashes the label pair for the current takeState every 0.5 s until stopped.
	/// </summary>
	IEnumerator ToggleText()
	{
		for(;;)
		{
			if(takeState == 0)
			{
				smallBigText.text = "SMALL";
				yield return new WaitForSeconds(0.5f);
				smallBigText.text = "BIG";
				yield return new WaitForSeconds(0.5f);
			}
			
			if(takeState == 1)
			{
				smallBigText.text = "TAKE";
				yield return new WaitForSeconds(0.5f);
				smallBigText.text = "D-UP";
				yield return new WaitForSeconds(0.5f);
			}
			
			yield return null;
		}
	}
}
