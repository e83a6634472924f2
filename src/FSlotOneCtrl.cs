/*
 * Drives one slot-machine reel made of stacked sprite cells under a child named "parent". The reel
 * spins by shifting every cell's y by a shared offset, slotSpeed, and wraps cells that fall too
 * low back above the topmost one. Run starts the RunStart coroutine: it speeds up, spins until
 * Finish is called or a delay set by stopIndex runs out, then snaps the cells back and rearranges
 * the sprites so finalResult sits in cell 1. It then eases to a stop along stopCurve. The hold
 * flag blocks result changes, spinning and line clearing, and win lines are shown by turning on
 * children of correntLine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class FSlotOneCtrl : MonoBehaviour
{

    const int SLOTTOT = 60;

    public int slotIndex;
    public FruitsImgPack fruitsImgPack;
    public GameObject slotPref;
    public Image frameImg;
    public GameObject correntLine;
    [NonSerialized]
    public Color frameColor = Color.black;

    [NonSerialized]
    public FruitsAttr finalResult;
    /// <summary>
    /// Number of cells in the reel, set from the argument to CreateSlotBar.
    /// </summary>
    int slotDegree = 10;

    /// <summary>
    /// Layout in UI units: every cell sits at x = slotx, and neighbouring cells are slotySize apart
    /// in y.
    /// </summary>
    float slotx = 100;
    float sloty = 90;
    float slotySize = 110;

    SlotData[] slotData;

    Transform parent;

    /// <summary>
    /// Offset added to every cell's startY in Roll. RunStart drives it negative, so the cells move
    /// down.
    /// </summary>
    float slotSpeed;

    AnimationCurve startCurve;
    AnimationCurve stopCurve;

    [NonSerialized]
    public bool blank;

    bool finish;
    bool action;

    /// <summary>
    /// How many 0.2 s steps this reel keeps spinning after the first 0.2 s of the second phase,
    /// which staggers when the reels stop.
    /// </summary>
    int stopIndex;

    int actionNum;

    float timer;

    bool fastRun;

    //빵빠레 처리용..
    REventAttr eventAttr;

    List<LineAttr> lineAttr = new List<LineAttr>();
    List<LineAttr> holdLineAttr = new List<LineAttr>();

    /// <summary>
    /// While true, SetFinalResult, RunStart and ClearLines do nothing, so the reel keeps its result
    /// and lines.
    /// </summary>
    [NonSerialized]
    public bool hold;

    // Use this for initialization
    void Start()
    {

        parent = transform.FindChild("parent");

        // Must come before SetStartMix and InitSetting, because it creates slotData.
        CreateSlotBar(10);

        SetStartMix();

		// Keys map each 0.1 s to one more cell height: 0, 110, 220 and 330.
		AnimationCurve curve = new AnimationCurve ();
		curve.AddKey(0,0);
		curve.AddKey(0.1f,slotySize * 1);
		curve.AddKey(0.2f,slotySize * 2);
		curve.AddKey(0.3f,slotySize * 3);

		startCurve = curve;

		curve = new AnimationCurve ();

		// Stop offsets shrink each step, so the reel slows: -90 at 0 s, -530 at 0.3 s, -695 at 0.6
		// s, -777.5 at 0.9 s, and the curve holds at -777.5 after the last key.
		float y = -sloty;

		curve.AddKey(0, y);
		y -= slotySize * 4;
		curve.AddKey(0.3f, y);
		y -= slotySize * 1.5f;
		curve.AddKey(0.6f, y);
		y -= slotySize * 0.75f;
		curve.AddKey(0.9f, y);

		stopCurve = curve;
              
        // Reels 3 to 5 stop first, then 0 to 2, then 6 to 8. Any other slotIndex keeps stopIndex
        // 0.
        if (slotIndex == 0) stopIndex = 3;
        if (slotIndex == 1) stopIndex = 4;
        if (slotIndex == 2) stopIndex = 5;
        if (slotIndex == 3) stopIndex = 0;
        if (slotIndex == 4) stopIndex = 1;
        if (slotIndex == 5) stopIndex = 2;
        if (slotIndex == 6) stopIndex = 6;
        if (slotIndex == 7) stopIndex = 7;
        if (slotIndex == 8) stopIndex = 8;

        ClearLines();

    }

    void CheckCRC1234()
    {
        int tt = 0;

        for (int i = 0; i < 100; i++)
        {
            tt = i;
            if (i == 10) break;
        }

    }

    /// <summary>
    /// In-place Fisher-Yates shuffle. The int Range excludes its upper bound, so j falls in 0..i.
    /// </summary>
    void Shuffle(int[] a)
    {
        for (int i = a.Length - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            int t = a[i];
            a[i] = a[j];
            a[j] = t;
        }
    }

    public void SetFinalResult(FruitsAttr attr)
    {

        // A result sent while hold is set is dropped, and the earlier one stays.
        if (hold) return;

        finalResult = attr;

    }

    void CreateSlotBar(int degree)
    {

        slotData = new SlotData[degree];

        slotDegree = degree;

        // For degree 10 the top cell starts at -90 + 110 * 8 = 790, and the cells step down to
        // -200.
        float startPos = degree - 2;

        float starty = -sloty + slotySize * startPos;

        for (int i = 0; i < slotData.Length; i++)
        {
            slotData[i] = new SlotData();

            var go = Instantiate(slotPref);

            go.transform.parent = parent;

            slotData[i].slotImg = go.GetComponent<Image>();
			slotData[i].startY = starty;

			slotData[i].slotImg.rectTransform.localScale = new Vector3 (0.95f, 0.95f, 0.95f);
			slotData[i].slotImg.rectTransform.anchoredPosition = new Vector3 (slotx, starty, 0f);

            slotData[i].slotImg.sprite = fruitsImgPack.fruitsImgs[0];

            starty -= slotySize;
        }

    }

    public void GameReset()
    {
        SetFrameColor(Color.black);
        SetBackColor(Color.white);
        blank = false;
        ClearLines();
    }

    public void SetFrameColor(Color c)
    {
        frameImg.color = c;
        frameColor = c;
    }

    public void SetBackColor(Color c)
    {
        GetComponent<Image>().color = c;
    }

    /// <summary>
    /// Switches between the stored frameColor and black without changing frameColor, so the frame
    /// can blink and come back.
    /// </summary>
    public void OnOffFrameColor(bool on)
    {
        if (on)
        {
            frameImg.color = frameColor;
        }
        else
        {
            frameImg.color = Color.black;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Returns the highest startY. The search starts from 0, so if every startY were negative it
    /// would return 0.
    /// </summary>
    float FindFirst()
    {

        float f = 0;

        for (int i = 0; i < slotData.Length; i++)
        {

            float ty = slotData[i].startY;

            if (ty > f)
            {
                f = ty;
            }
        }

        return f;
    }

    void Roll(bool finish)
    {

        int top = slotDegree - 3;

        float byoung = 0;

        if (finish)
        {
            byoung = slotySize;
        }

        for (int i = 0; i < slotData.Length; i++)
        {

            // ty is the cell's base position plus the shared offset.
            float ty = slotSpeed + slotData[i].startY;

            slotData[i].slotImg.rectTransform.anchoredPosition = new Vector2(slotx, ty);


            // When a cell drops below -550, its base moves one cell height above the highest base,
            // so it comes back in at the top. The cells processed earlier in this loop are already
            // included in that search.
            if (ty < -slotySize * 5f)
            {
                float ld = FindFirst();
                slotData[i].startY = ld + slotySize;
            }

            if (ty > -slotySize * 5f && ty < byoung)
            {
				
            }

        }

    }

    public bool GetAction()
    {
        return action;
    }

    public void Run()
    {
        // A second Run while the reel is spinning is ignored. action is cleared only by RunStart.
        if (action) return;

        finish = false;
        action = true;

        StartCoroutine(RunStart());
    }

    public void Finish()
    {
        // Ends RunStart's second phase on its next frame. Run clears the flag again.
        finish = true;
    }

    /// <summary>
    /// Restores the layout from CreateSlotBar with offset 0, so a new offset can be applied from a
    /// clean base.
    /// </summary>
    public void InitSetting()
    {
		parent.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		float starty = -sloty + slotySize * (slotDegree - 2);
        for (int i = 0; i < slotData.Length; i++)
        {
            slotData[i].startY = starty;
			slotData[i].slotImg.rectTransform.anchoredPosition = new Vector3 (slotx, starty, 0f);
            starty -= slotySize;
        }
        slotSpeed = 0;

    }

    public void SetStartMix()
    {

        int[] mix = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };

        Shuffle(mix);

        int start = 0;
        // With slotDegree 10, each of the 10 sprites is used once. start wraps so a larger reel
        // would reuse them.
        for (int i = 0; i < slotDegree; i++)
        {
            int random = mix[start++];

            slotData[i].slotImg.sprite = fruitsImgPack.fruitsImgs[random];

            if (start >= 10)
            {
                start = 0;
            }

        }

        // Back to REventAttr.노말, so RunStart will use SetDefaultResult and CheckFrameColor will do
        // nothing.
        eventAttr = REventAttr.노말;
    }

    //붕랑끼 테스트용

    public void SetStartEventMix(REventAttr eattr)
    {

        InitSetting();

        // A fixed list whose first entry is picked by eattr. It is not shuffled here, so cell i
        // gets mix[i].
        int[] mix = new int[] { 0, 5, 6, 7, 8, 9, 11, 5, 6, 7 };
      
                                        
        if (eattr == REventAttr.체리) mix[0] = 0;
        if (eattr == REventAttr.벨) mix[0] = 4;
        if (eattr == REventAttr._1바) mix[0] = 10;

        eventAttr = eattr;

		for (int i = 0; i < slotDegree; i++)
		{
			int random = mix[i];

			slotData[i].slotImg.sprite = fruitsImgPack.fruitsImgs[random];

			// This is set on every pass, so only the last value, 0, -110 or -220, is used by the
			// Roll below.
			slotSpeed = -slotySize * UnityEngine.Random.Range(0,3);



		}
		Roll (false);
		
    }

    public void SetResult(FruitsAttr result)
    {

        // A raw value of -1 is shown as the blank sprite.
        if ((short)result == -1) result = FruitsAttr.F_BLANK;

        for (int i = 0; i < slotData.Length; i++)
        {
            slotData[i].slotImg.sprite = fruitsImgPack.fruitsImgs[(int)result];
        }
    }

    public void SetDefaultResult(FruitsAttr result)
    {

        int[] a = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        Shuffle(a);

        for (int i = 0; i < slotDegree; i++)
        {
            int random = a[i];
            slotData[i].slotImg.sprite = fruitsImgPack.fruitsImgs[random];
        }

        // After the random fill, any cell whose value equals result takes cell 1's sprite, and
        // then cell 1 gets the result. The result is therefore shown only in cell 1. For example,
        // if result is 4 and a[6] is 4, cell 6 gets cell 1's fruit.
        int resultSlot = 1;

        for (int i = 0; i < slotDegree; i++)
        {

            if (a[i] == (int)result)
            {

                slotData[i].slotImg.sprite = slotData[resultSlot].slotImg.sprite;

            }

        }

        slotData[resultSlot].slotImg.sprite = fruitsImgPack.fruitsImgs[(int)result];

    }

    public void SetEventDefaultResult(FruitsAttr result, REventAttr eattr)
    {

        // Same as SetDefaultResult, but this list repeats 5, 6 and 7, so several cells can match
        // result and all of them are replaced.
        int[] a = new int[] { 0, 5, 6, 7, 8, 9, 11, 5, 6, 7 };

        if (eattr == REventAttr.체리) a[0] = 0;
        if (eattr == REventAttr.벨) a[0] = 4;
        if (eattr == REventAttr._1바) a[0] = 10;

        Shuffle(a);

        for (int i = 0; i < slotDegree; i++)
        {
            int random = a[i];
            slotData[i].slotImg.sprite = fruitsImgPack.fruitsImgs[random];
        }

        int resultSlot = 1;

        for (int i = 0; i < slotDegree; i++)
        {

            if (a[i] == (int)result)
            {

                slotData[i].slotImg.sprite = slotData[resultSlot].slotImg.sprite;

            }

        }

        slotData[resultSlot].slotImg.sprite = fruitsImgPack.fruitsImgs[(int)result];

    }

    IEnumerator RunStart()
    {

        // In debug mode or while hold is set, the reel does not move, and action is cleared so Run
        // can be called again.
        if (GameInfo.Instance.debugMode)
        {
            action = false;
            yield break;
        }


        float time = 0;

        if (hold)
        {
            action = false;
            yield break;
        }

		while (true)
		{

			time += Time.deltaTime;
		
			// The offset grows by 2300 units per second, so the first 0.5 s moves the cells about
			// 1150 units down.
			slotSpeed -= 2300 * Time.deltaTime;

			Roll(false);        
		
			if (time >= 0.5f ) break;
		
			yield return null;

		}

		

        time = 0;

        while (true)
        {

            time += Time.deltaTime;

            slotSpeed -= 2300 * Time.deltaTime;

            Roll(false);

			if (finish ) break;

			// For example, stopIndex 4 stops after 0.2 + 0.8 = 1.0 s.
			float ltime = stopIndex * 0.2f;

            if (time >= 0.2f + ltime) break;

            yield return null;
        }

        // Positions snap back while the reel is still moving fast. Then the sprites are rearranged
        // so the result lands in cell 1.
        InitSetting();

        if (eventAttr != REventAttr.노말)
        {
            SetEventDefaultResult(finalResult, eventAttr);
        }
        else
        {
            SetDefaultResult(finalResult);
        }
        
		time = 0;

		while (true)
		{

			time += Time.deltaTime;

			if (time >= 1.0f) break;

			// Here slotSpeed is set directly from the curve rather than added to, so the reel
			// eases from -90 toward -777.5.
			slotSpeed = stopCurve.Evaluate(time);

			Roll (true);

			yield return null;
		}

		action = false;
        CheckFrameColor();

    }

    /// <summary>
    /// Only a reel with an event mix, stopping on one of these three fruits, gets the highlight
    /// frame.
    /// </summary>
    void CheckFrameColor()
    {
        if (eventAttr != REventAttr.노말)
        {
            if (finalResult == FruitsAttr.F_CHERRY || finalResult == FruitsAttr.F_JONG || finalResult == FruitsAttr.F_SBAR)
            {
                SetFrameColor(new Color(1.0f, 0.8f, 0.0f));
            }
        }
    }

    public void ClearLines()
    {
        // While hold is set, the lines and both lists are kept. AllClearLines empties the lists
        // regardless of hold but does not hide the lines.
        if (!hold)
        {
            foreach (Transform t in correntLine.transform)
            {
                t.gameObject.SetActive(false);
            }

            lineAttr.Clear();
            holdLineAttr.Clear();
        }
    }

    public void AllClearLines()
    {
        lineAttr.Clear();
        holdLineAttr.Clear();
    }

    public void ClearHoldLines()
    {
        holdLineAttr.Clear();
    }

    public void AddLine(LineAttr attr)
    {
        lineAttr.Add(attr);
    }

    public void AddHoldLine(LineAttr attr)
    {
        holdLineAttr.Add(attr);
    }

    public void DrawLines(bool on)
    {

        // Every line is hidden first, so only the lines in the two lists are shown when on is
        // true.
        foreach (Transform t in correntLine.transform)
        {
            t.gameObject.SetActive(false);
        }

        if (on)
        {

            for (int i = 0; i < lineAttr.Count; i++)
            {
                SetCorrentLine(lineAttr[i]);
            }

            for (int i = 0; i < holdLineAttr.Count; i++)
            {
                SetCorrentLine(holdLineAttr[i]);
            }
        }

    }

    void SetCorrentLine(LineAttr attr)
    {

        if (attr == LineAttr.없음) return;

        // The line object is the child of correntLine named by the enum's integer value, so that
        // child must exist.
        int k = (int)attr;

        var tt = correntLine.transform.FindChild(k.ToString());

        tt.gameObject.SetActive(true);

    }

    /// <summary>
    /// One reel cell: its image and its base y before slotSpeed is added.
    /// </summary>
    public class SlotData
    {

        public Image slotImg;
        public float startY;
    }

}
