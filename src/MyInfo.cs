/*
 * Keeps the player's profile and balances in a lazily created MyInfo singleton. Bonus and coin are
 * read and written through strings built by Encoder and parsed by Decoder. BCoin and money are
 * kept XORed with a fixed constant, while pool and pigMoney are stored as given. Every Add reads
 * the current value, adds, and stores the result back in the same form.
 */
using UnityEngine;

public class MyInfo
{
	private static MyInfo _instance;

	private int bonus;
	private int coin;
	
	private int money;
	private int pool;
	private int pigMoney;			//저금통

	private int bcoin;

	public int userType;
	public int VIP;
	public int manager;
	public int channel;
	public int roomNum;

	public int p2pid;

	public string userID = string.Empty;
	public string userName = string.Empty;
	public string nickName = string.Empty;
	
	public string deviceID = string.Empty;

	public int forceChargeCoin;
	
	public bool forceUserExit;

	public bool noticeMsgOn;

	MyInfo() 
	{
	}
	
	public static MyInfo Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new MyInfo();
			}
			return _instance;
		}
	}

	string bonusMoneyStr = string.Empty;
	string coinMoneyStr = string.Empty;
	string bcoinMoneyStr = string.Empty;

	public bool chatEnable = true;
	public bool outcomeEnable = true;
	public bool giftChangeEnable = true;

	/// <summary>
	/// CherryMasterMgr shows it when it is longer than one character and then clears it.
	/// </summary>
	public string noticeMsg = string.Empty;


	//bonus 0  coin  1 
	public void Encoder(int n, int m)
	{
		// The value is doubled and prefixed with two random letters from tab, so 500 becomes a
		// string like GD1000. Doubling wraps for values above int.MaxValue/2, and slots other than
		// 0 to 2 are ignored.
		m *= 2;

		string[] tab = {"AF", "SD", "GD", "ER", "TE", "GH", "CG", "BE", "KG", "AB"};
		int rand = Random.Range(0, 10);
		string mm = tab[rand] + m.ToString();

		if(n == 0)
		{
			bonusMoneyStr = mm;
		}
		if(n == 1)
		{
			coinMoneyStr = mm;
		}
		if(n == 2)
		{
			bcoinMoneyStr = mm;
		}
	}
	
	public int Decoder(int n)
	{
		int decodeMoney = 0;
		string str = string.Empty;
		if(n == 0)
		{
			str = bonusMoneyStr;
		}
		if(n == 1)
		{
			str = coinMoneyStr;
		}
		if(n == 2)
		{
			str = bcoinMoneyStr;
		}

		// Drops the two-letter prefix and halves the parsed number; an empty slot or a failed
		// parse yields 0.
		if(str.Length >= 2)
		{
			string dec = str.Substring(2);
			try{
				decodeMoney = System.Convert.ToInt32(dec);
				decodeMoney = decodeMoney / 2;
			}
			catch{}
		}

		return decodeMoney;
	}

	public void SetBonus(int b)
	{
		Encoder(0, b);
	}
	public void AddBonus(int b)
	{
		int t = Decoder(0);
		Encoder(0,  t  + b);
	}
	public int GetBonus()
	{
		return Decoder(0);
	}

	public void SetCoin(int c)
	{
		Encoder(1, c);
	}
	public void AddCoin(int c)
	{
		int t = Decoder(1);
		Encoder(1, t + c);
	}
	public int GetCoin()
	{
		return Decoder(1);
	}

	public void SetBCoin(int c)
	{
		bcoin = c;
		// XOR with the same constant on store and on read returns the original value, so AddBCoin
		// undoes it, adds, and reapplies it.
		bcoin = bcoin ^ 15375;
	}
	public void AddBCoin(int c)
	{
		bcoin = bcoin ^ 15375;
		bcoin += c;
		bcoin = bcoin ^ 15375;
	}
	public int GetBCoin()
	{
		int fin = (bcoin ^ 15375);
		return fin;
	}


	public void SetMoney(int c)
	{
		money = c;
		money = money ^ 1345;
	}
	public void AddMoney(int c)
	{
		money = money ^ 1345;
		money += c;
		money = money ^ 1345;
	}
	public int GetMoney()
	{
		int fin = (money ^ 1345);
		return fin;
	}

	public void SetPool(int c)
	{
		pool = c;
	}
	public void AddPool(int c)
	{
		pool += c;
	}
	public int GetPool()
	{
		return pool;
	}

	public string WriteBonus()
	{
		return string.Format("{0:#,0}", GetBonus() );
	}
	
	public string WriteCoin()
	{
		return string.Format("{0:#,0}", GetCoin() );
	}

	public string WriteBCoin()
	{	
		return string.Format("{0:#,0}", GetBCoin() );
	}

	public int GetPigMoney()
	{
		return pigMoney;
	}	
	public void SetPigMoney(int m)
	{
		pigMoney = m;
	}	
	public void AddPigMoney(int m)
	{
		pigMoney += m;
	}	
}
