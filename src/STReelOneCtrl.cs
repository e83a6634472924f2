/*
 * Animates one reel column built from stacked UI images spaced slotySize apart. Start builds the
 * strip and a per-index AnimationCurve that gives the scroll distance over time. Higher indexes
 * get longer strips and longer curves, so the reels stop one after another. The caller sets the
 * three stopping symbols with SetLastNumber and then calls Play. Play reshuffles the symbols above
 * the stopping slots and runs IReelWheel until the curve ends. GetAction reports whether the reel
 * is still moving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class STReelOneCtrl : MonoBehaviour {
	public GameObject reelImgPref;
	public float slotx;
	public int index;
	public AudioClip stopReel;

	public class SlotData{
		public UnityEngine.UI.Image slotImg;
		public float startY;
		public int number;
		public int eventAction;
		public float eventTimer;
		public float eventNum;
	}
	List<SlotData> slotData = new List<SlotData>();
	float sloty;
	float slotySize = 236f;
	AnimationCurve startCurve;
	float aniEndTime = 0;
	float aniCount;
	bool scatterSlow;
	STReelImagePack reelImagePack;
	/// <summary>
	/// Symbols of the three slots shown when the reel stops. The next InitSlotBar puts them in
	/// slots 2 to 4, which are the rows visible at scroll 0, so each spin starts from the last
	/// result.
	/// </summary>
	int[] saveLastSlotNum= new int[3]; 
	/// <summary>
	/// Index of the first of the three stopping slots. The curve's final value is (lastSlotNum - 2)
	/// * slotySize, which moves slot lastSlotNum to where slot 2 starts. For index 0 this is 16 - 2
	/// = 14 slots.
	/// </summary>
	int lastSlotNum = 0;
	bool action = false;
	bool endAni = false;
	Coroutine wheelRoutine;

	void Start () {
		GameObject games = GameObject.Find("Games");
		Transform rip = games.transform.FindChild("ReelImgPack");
		reelImagePack = rip.GetComponent<STReelImagePack>();
		for(int i=0;i<3;i++){
			int num = UnityEngine.Random.Range(0,11);
			saveLastSlotNum[i] = num;
		}
		CreateSlotBar();
		MakeAnimationCurve();
	}
	
	/// <summary>
	/// Every curve has the same 1.4 s run-up. It then adds 0.6 s more per index and ends with a
	/// small overshoot and settle, e.g. 14.2 then 14 for index 0.
	/// </summary>
	void MakeAnimationCurve(){
		AnimationCurve startAni = new AnimationCurve();
		startAni.AddKey(0.0f,0);
		startAni.AddKey(0.2f,slotySize*0.5f);
		startAni.AddKey(0.4f,slotySize*2.0f);
		startAni.AddKey(0.6f,slotySize*4.0f);
		startAni.AddKey(0.8f,slotySize*6.0f);
		startAni.AddKey(1.0f,slotySize*8.0f);
		startAni.AddKey(1.2f,slotySize*10f);
		startAni.AddKey(1.4f,slotySize*12f);
		if(index==0){
			startAni.AddKey(1.6f,slotySize*13.5f);
			startAni.AddKey(1.8f,slotySize*14.2f);
			startAni.AddKey(2.0f,slotySize*14f);
			aniEndTime = 2.0f;
			lastSlotNum = 16;
		}
		if(index==1){
			startAni.AddKey(1.6f,slotySize*14f);
			startAni.AddKey(1.8f,slotySize*16f);
			startAni.AddKey(2.0f,slotySize*18f);
			startAni.AddKey(2.2f,slotySize*19.5f);
			startAni.AddKey(2.4f,slotySize*20.2f);
			startAni.AddKey(2.6f,slotySize*20f);
			aniEndTime = 2.6f;
			lastSlotNum = 22;
		}
		if(index==2){
			startAni.AddKey(1.6f,slotySize*14f);
			startAni.AddKey(1.8f,slotySize*16f);
			startAni.AddKey(2.0f,slotySize*18f);
			startAni.AddKey(2.2f,slotySize*20f);
			startAni.AddKey(2.4f,slotySize*22f);
			startAni.AddKey(2.6f,slotySize*24f);
			startAni.AddKey(2.8f,slotySize*25.5f);
			startAni.AddKey(3.0f,slotySize*26.2f);
			startAni.AddKey(3.2f,slotySize*26f);
			aniEndTime = 3.2f;
			lastSlotNum = 28;
		}
		if(index==3){
			startAni.AddKey(1.6f,slotySize*14f);
			startAni.AddKey(1.8f,slotySize*16f);
			startAni.AddKey(2.0f,slotySize*18f);
			startAni.AddKey(2.2f,slotySize*20f);
			startAni.AddKey(2.4f,slotySize*22f);
			startAni.AddKey(2.6f,slotySize*24f);
			startAni.AddKey(2.8f,slotySize*26f);
			startAni.AddKey(3.0f,slotySize*28f);
			startAni.AddKey(3.2f,slotySize*30.5f);
			startAni.AddKey(3.4f,slotySize*31.5f);
			startAni.AddKey(3.6f,slotySize*32.2f);
			startAni.AddKey(3.8f,slotySize*32f);

			aniEndTime = 3.8f;
			lastSlotNum = 34;
		}
		if(index==4){
			startAni.AddKey(1.6f,slotySize*14f);
			startAni.AddKey(1.8f,slotySize*16f);
			startAni.AddKey(2.0f,slotySize*18f);
			startAni.AddKey(2.2f,slotySize*20f);
			startAni.AddKey(2.4f,slotySize*22f);
			startAni.AddKey(2.6f,slotySize*24f);
			startAni.AddKey(2.8f,slotySize*26f);
			startAni.AddKey(3.0f,slotySize*28f);
			startAni.AddKey(3.2f,slotySize*30f);
			startAni.AddKey(3.4f,slotySize*32f);
			startAni.AddKey(3.6f,slotySize*34f);
			startAni.AddKey(3.8f,slotySize*36f);
			startAni.AddKey(4.0f,slotySize*37.5f);
			startAni.AddKey(4.2f,slotySize*38.2f);
			startAni.AddKey(4.4f,slotySize*38f);

			aniEndTime = 4.4f;
			lastSlotNum = 40;
		}
		startCurve = startAni;
	}

	public void GameReset(){
		scatterSlow = false;
		aniCount = 0;
	}

	void CreateSlotBar(){
		// Runs before MakeAnimationCurve, so lastSlotNum is still 0 here. By the end of the loop
		// saveLastSlotNum holds the symbols of slots 2 to 4.
		float starty = sloty-(slotySize*3.0f);
		int j=0;
		int num = 0;
		// Strip lengths per index. Each one leaves room past lastSlotNum + 2, e.g. 20 slots for
		// index 0, whose last stopping slot is 18.
		int[] totalSlotNum = new int[]{20,27,34,41,48};
		for(int i=0;i<totalSlotNum[index];i++){
			GameObject img = Instantiate(reelImgPref);
			img.transform.SetParent(this.transform);
			SlotData sd = new SlotData();
			sd.slotImg = img.GetComponent<UnityEngine.UI.Image>();
			sd.startY = starty;
			sd.slotImg.rectTransform.localScale = new Vector3(1,1,1);
			sd.slotImg.rectTransform.anchoredPosition = new Vector3(slotx,starty,0f);
			num = UnityEngine.Random.Range(0,10);
			if(i>=2&&i<=4){
				saveLastSlotNum[i-2] = num;
			}
			sd.slotImg.sprite = reelImagePack.baseImg[num];
			sd.number = num;
			starty += slotySize;
			slotData.Add(sd);
			if(i >= lastSlotNum && j<3){
				saveLastSlotNum[j++] = num;
			}
		}
	}

	/// <summary>
	/// Resets positions to scroll 0 and gives fresh random symbols to slots below lastSlotNum.
	/// Slots 2 to 4 take the saved previous result. Slots from lastSlotNum on keep the symbols
	/// SetLastNumber gave them, and the first three are saved for the next spin.
	/// </summary>
	void InitSlotBar(){
		float starty = sloty-(slotySize*3.0f);
		int j=0;
		int num = 0;
		for(int i=0;i<slotData.Count;i++){
			SlotData sd = slotData[i];
			sd.startY = starty;
			sd.slotImg.rectTransform.localScale = new Vector3(1,1,1);
			sd.slotImg.rectTransform.anchoredPosition = new Vector3(slotx,starty,2f);
			num = UnityEngine.Random.Range(0,10);
			if(i>=2&&i<=4){
				num = saveLastSlotNum[i-2];
			}
			if(i < lastSlotNum){
				sd.slotImg.sprite = reelImagePack.baseImg[num];
				sd.number = num;
			}else{
				num = sd.number;
				sd.slotImg.sprite = reelImagePack.baseImg[sd.number];
			}
			starty += slotySize;
			if(i >= lastSlotNum && j<3){
				saveLastSlotNum[j++] = num;
			}
		}
	}
	
	/// <summary>
	/// Stops any earlier spin first, so a new call restarts the reel instead of running two
	/// coroutines on it.
	/// </summary>
	public void Play(){
		if(wheelRoutine!=null){
			StopCoroutine(wheelRoutine);
			wheelRoutine = null;
		}
		action = true;
		endAni = false;
		InitSlotBar();
		wheelRoutine = StartCoroutine(IReelWheel());
	}

	/// <summary>
	/// Sets the three stopping symbols, in order from lower to higher slot index. These slots are
	/// not reshuffled by InitSlotBar.
	/// </summary>
	public void SetLastNumber(int n1,int n2,int n3){
		SlotData newD = slotData[lastSlotNum];
		newD.number = n1;
		newD.slotImg.sprite = reelImagePack.baseImg[n1];
		newD = slotData[lastSlotNum+1];
		newD.number = n2;
		newD.slotImg.sprite = reelImagePack.baseImg[n2];
		newD = slotData[lastSlotNum+2];
		newD.number = n3;
		newD.slotImg.sprite = reelImagePack.baseImg[n3];
	}

	public void SetLastNumber(int off,int n){
		SlotData newD = slotData[lastSlotNum+off];
		newD.number = n;
		newD.slotImg.sprite = reelImagePack.baseImg[n];
	}

	/// <summary>
	/// Lays out every slot from the same base, shifted down by value. Spacing stays exactly
	/// slotySize.
	/// </summary>
	void WheelRoll(float value){
		float starty = sloty-(slotySize*3.0f)-value;
		for(int i=0;i<slotData.Count;i++){
			slotData[i].slotImg.rectTransform.anchoredPosition = new Vector3(slotx,starty,0f);
			starty += slotySize;
		}
	}

	public int GetLastNumber(int offset){
		return slotData[lastSlotNum+offset].number;
	}
	public int GetLastIndex(int offset){
		return lastSlotNum+offset;
	}

	public void ScatterSlow(){
		scatterSlow = true;
	}

	public bool GetAction(){
		return action;
	}

	void Update () {
	}

	/// <summary>
	/// Time runs at 1.2× speed, so index 0's 2.0 s curve takes about 1.67 s. The last frame is
	/// snapped to the curve's end value, so the stopping slots line up exactly whatever the frame
	/// timing.
	/// </summary>
	IEnumerator IReelWheel(){
		float timescale = 1.0f;
		float ptime = 1.2f;
		float time = 0;
		
		while(true){
			time += Time.deltaTime*ptime;
			if(time >= aniEndTime){
				WheelRoll(startCurve.Evaluate(aniEndTime));
				break;
			}
			float y = startCurve.Evaluate(time*timescale);
			WheelRoll(y);
			
			yield return null;
		}
		action = false;
		GetComponent<AudioSource>().PlayOneShot(stopReel);
	}
}
