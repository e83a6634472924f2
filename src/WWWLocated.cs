/*
 * Provides a lazily created WWWLocated singleton holding request URLs built from a static root,
 * plus local file logging and a room-number formatter. The URL fields are instance initializers,
 * so SetRoot must run before Instance is first read. A later SetRoot changes root but not the
 * strings already built. Log and Log2 append timestamped lines to daily files under a Logs folder
 * in the current directory and do nothing on Android.
 */
using UnityEngine;
using System.IO;

public class WWWLocated 
{
	private static WWWLocated _instance;

	public int gameType;
	public int gameServerType;

	public GameName gameName;

	/// <summary>
	/// If Instance is created while root is still empty, each URL field holds only its file name,
	/// e.g. login is login.php.
	/// </summary>
	public static string root = string.Empty;

	//라이브 서버 
	public static void SetRoot(string str) {	root = str;	}

	/// <summary>
	/// Each field is concatenated once, when the constructor runs, from the root value at that
	/// moment.
	/// </summary>
	public string IP 			= root + "getChatIp.php";
	public string getIP 		= root + "getip.php";
	public string getPort 		= root + "getChatPort2.php";
	public string getSetting	= root + "getsetting.php";
	public string registerUser 	= root + "join.php";	
	public string login 		= root + "login.php";
	public string logout 		= root + "logout.php";

	//QNA
	public string qnaList 		= root + "iltoil.php";
	public string qnaListStatus = root + "iltoil_status.php";
	public string qnaWrite 		= root + "iltoil_write.php";

	//공지사항
	public string noticeList 	= root + "gongji.php";
	public string noticeText 	= root + "gongji_text.php";

	//입출금
	public string charge 		= root + "request_ipkeum.php";
	public string outcome 		= root + "request_out.php";
	public string itemList 		= root + "item_list.php";

	//입출금 로그
	public string chargeList	= root + "charge_list.php";
	public string outcomeList	= root + "return_list.php";

	//메뉴
	public string roomInfo 		= root + "room_info.php";
	public string roomInfo37 	= root + "37room_info.php";

	public string roomIn 		= root + "room_in_new.php";
	public string roomOut 		= root + "room_out.php";

	public string roomOut37 	= root + "37room_out.php";
	
	//Play Scene
	public string roomLotteryInfo = root + "room_oneinfo.php";
	public string roomLotteryInfo37 = root + "37room_oneinfo.php";

	public string lotterySpin	= root + "lottery_spin_new.php";
	public string setLog		= root + "setlog.php";

	public string chatting		= root + "chatting.php";

	//보유금환전
	public string returnAllList = root + "return_all_list.php";
	public string saveGift		= root + "getUstate.php";

	//CashPig
	public string requestChange = root + "request_change.php";
	public string requestCharge = root + "request_charge.php";
	public string requestBank	= root + "request_bank.php";

	public string status		= root + "status_server.php";

	public string isBB			= root + "getsetbb.php";
	public string isBB2			= root + "getsetbb2.php";

	public string roomPre		= root + "room_pre.php";

	public string errorLog		= root + "error_log.php";	

	WWWLocated()
	{
	}

	public static WWWLocated Instance 
	{
		get
		{
			if(_instance == null)
			{
				_instance = new WWWLocated();
			}
			
			return _instance;
		}
	}

	public void Log(string str)
	{
		if(Application.platform == RuntimePlatform.Android)
			return;
		
		// The file name carries today's local date as yyyyMMdd, so a new file starts each day.
		string file = Directory.GetCurrentDirectory() + "/Logs/Log" + System.DateTime.Today.ToString("yyyyMMdd") + ".log";
		string direc = Directory.GetCurrentDirectory() + "/Logs";
		
		DirectoryInfo df = new DirectoryInfo(direc);
		FileInfo ff = new FileInfo(file);
		
		// Any exception is swallowed, so a failed write loses the line without reporting it.
		try
		{
			if(df.Exists == false)  
			{
				Directory.CreateDirectory(direc);
			}
			
			// A missing file is created by StreamWriter and an existing one is appended to; both
			// write one line of the form [timestamp] : message.
			if(ff.Exists == false)
			{
				using(StreamWriter sw = new StreamWriter(file))
				{	
					string newString = string.Format("[{0}] : {1}", System.DateTime.Now, str);
					sw.WriteLine(newString);
					sw.Close();
				}
			}
			else
			{
				using(StreamWriter ws = File.AppendText(file))
				{
					string newString = string.Format("[{0}] : {1}", System.DateTime.Now, str);
					ws.WriteLine(newString);
					ws.Close();
				}
			}
		}
		catch ( System.Exception ){ }
	}

	/// <summary>
	/// Same steps as Log, but writes to the file with the Log2_ prefix.
	/// </summary>
	public void Log2(string str)
	{
		if(Application.platform == RuntimePlatform.Android)
			return;

		string file = Directory.GetCurrentDirectory() + "/Logs/Log2_" + System.DateTime.Today.ToString("yyyyMMdd") + ".log";
		string direc = Directory.GetCurrentDirectory() + "/Logs";
		
		DirectoryInfo df = new DirectoryInfo(direc);
		FileInfo ff = new FileInfo(file);
		
		try
		{
			if(df.Exists == false)  
			{
				Directory.CreateDirectory(direc);
			}
			
			if(ff.Exists == false)
			{
				using(StreamWriter sw = new StreamWriter(file))
				{	
					string newString = string.Format("[{0}] : {1}", System.DateTime.Now, str);
					sw.WriteLine(newString);
					sw.Close();
				}
			}
			else
			{
				using(StreamWriter ws = File.AppendText(file))
				{
					string newString = string.Format("[{0}] : {1}", System.DateTime.Now, str);
					ws.WriteLine(newString);
					ws.Close();
				}
			}
		}
		catch ( System.Exception ){ }
	}

	/// <summary>
	/// The zero padding depends on MyInfo.Instance.roomNum, not on roomnum, and the leading 1 is
	/// fixed. MyInfo roomNum 5 with roomnum 3 gives 104; MyInfo roomNum 12 with roomnum 12 gives
	/// 113.
	/// </summary>
	public string MakeChanelRoomNum(int roomnum)
	{
		string str = string.Empty;
		//채널 설정
		if(MyInfo.Instance.roomNum < 9) str = string.Format("{0}0{1}", 1, (roomnum + 1) );	
		else 							str = string.Format("{0}{1}", 1, (roomnum + 1) );
		
		return str;
	}
}
