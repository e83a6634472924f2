/*
 * Animates a Text so the shown money amount counts from a start value to an end value in coroutine
 * steps. Each Set method fetches the Text, stops any running count and starts a new one.
 * ProcessDigit takes large steps, ProcessDigitSlow takes small steps and sets done at the end, and
 * ProcessWin blinks the start value twice before running the slow count. Only the slow count ever
 * sets done.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace MonstersReel
{
	public class UICoinDisplay : MonoBehaviour {

		public AudioSource audioSource;

		[System.NonSerialized]
		public bool done = false;
		private Text coinText;
		private double startMoney;
		private double endMoney;

		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
		
		}

		public void SetMoneyAction(double startm, double endm)
		{
			done = false;
			coinText = GetComponent<Text> ();

			startMoney = startm;
			endMoney = endm;
			// Stopping first keeps two counts from writing to the same Text at once.
			StopAllCoroutines ();
			StartCoroutine (ProcessDigit (startm, endm));
		}

		public void SetMoneyActionSlow(double startm, double endm)
		{
			done = false;
			coinText = GetComponent<Text> ();
			
			startMoney = startm;
			endMoney = endm;
			StopAllCoroutines ();
			StartCoroutine (ProcessDigitSlow (startm, endm));
		}

		public void SetWinMoneyAction(double startm, double endm)
		{
			done = false;
			coinText = GetComponent<Text> ();
			
			startMoney = startm;
			endMoney = endm;
			StopAllCoroutines ();
			StartCoroutine (ProcessWin (startm, endm));
		}

		IEnumerator ProcessWin(double startm, double endm)
		{
			coinText.text = GameInfo.GetMoneyString(startm);

			// Two on-off cycles of half a second each, so the count starts after about two
			// seconds.
			for (int i=0; i<2; ++i) {
				coinText.enabled = true;
				yield return new WaitForSeconds(0.5f);
				coinText.enabled = false;
				yield return new WaitForSeconds(0.5f);
			}
			coinText.enabled = true;

			// Runs as a separate coroutine, so ProcessWin ends here while the slow count goes on;
			// its done flag marks the end of the whole win display.
			StartCoroutine (ProcessDigitSlow (startm, endm));
			
		}


		IEnumerator ProcessDigit(double startmoney, double endmoney)
		{
			// The step size is picked from the remaining gap on every pass. The initial 10 applies
			// only when the gap is 0, where one step overshoots and is clamped to the end value at
			// once.
			double diff = 10;
			int k = 0;

			if (startmoney > endmoney) {
				double cha = startmoney - endmoney;
				double m = startmoney;

				// i is lowered by the diff picked inside the body, so i and m always move
				// together. Downward steps are 1, 10, 50, 100, 500, 1000 and 50000.
				for (var i = startmoney; i >= endmoney; i -= diff) {
					cha = i - endmoney;

					if(cha>0 && cha<=10){diff = 1;};
					if(cha>10 && cha<=100){diff =10;};
					if(cha>100 && cha<=1000){diff =50;};
					if(cha>1000 && cha<=10000){diff =100;};
					if(cha>10000 && cha<=100000){diff =500;};
					if(cha>100000 && cha<=1000000){diff =1000;};
					if(cha>1000000){diff =50000;};
					
					m -= diff;
					if(m<=endmoney)
					{
						m = endmoney;

						coinText.text = GameInfo.GetMoneyString(m);

						break;
					}

					coinText.text = GameInfo.GetMoneyString(m);
					yield return new WaitForSeconds (0.06f);
				}
			} else {
				double cha = endmoney - startmoney;
				double m = startmoney;
				// For example, counting up from 0 to 250 steps by 100 to 200, by 10 to 240, then
				// by 1 to 250.
				for (var i = startmoney; i <= endmoney; i += diff) {
					cha = endmoney - i;

					if(cha>0 && cha<=10){diff = 1;};
					if(cha>10 && cha<=100){diff =10;};
					if(cha>100 && cha<=1000){diff =100;};
					if(cha>1000 && cha<=10000){diff =1000;};
					if(cha>10000 && cha<=100000){diff =5000;};
					if(cha>100000 && cha<=1000000){diff =10000;};
					if(cha>1000000){diff =100000;};							

					m += diff;

					// Overshooting is clamped, so the last value shown is exactly endmoney.
					if(m>=endmoney)
					{
						m = endmoney;

						coinText.text = GameInfo.GetMoneyString(m);

						break;
					}

					coinText.text = GameInfo.GetMoneyString(m);
					yield return new WaitForSeconds (0.05f);
					k++;
				}
			}
		}

		IEnumerator ProcessDigitSlow(double startmoney, double endmoney)
		{
			double diff = 10;
			int k = 0;

			if (startmoney > endmoney) {
				double cha = startmoney - endmoney;
				double m = startmoney;
				
				for (var i = startmoney; i >= endmoney; i -= diff) {
					cha = i - endmoney;
					
					// Gaps under 20 move by 1, and larger gaps move by 2, 4, 8, 20 or 40 as
					// thresholds 20, 200, 500, 1000 and 2000 are passed.
					if(cha<20){diff=1;};
					if(cha>=20 && cha<200){diff =2;};
					if(cha>=200 && cha<500){diff =4;};
					if(cha>=500 && cha<1000){diff =8;};
					if(cha>=1000 && cha<2000){diff =20;};
					if(cha>=2000){diff =40;};

					m -= diff;

					if(m<=endmoney)
					{
						m = endmoney;
						
						coinText.text = GameInfo.GetMoneyString(m);
						
						break;
					}

					coinText.text = GameInfo.GetMoneyString(m);
					yield return new WaitForSeconds (0.06f);
				}
			} else {
				double cha = endmoney - startmoney;
				double m = startmoney;
				for (var i = startmoney; i <= endmoney; i += diff) {
					cha = endmoney - i;
					
					// For example, counting up from 0 to 100 steps by 2 up to 82, then by 1 to
					// 100.
					if(cha<20){diff=1;};
					if(cha>=20 && cha<200){diff =2;};
					if(cha>=200 && cha<500){diff =4;};
					if(cha>=500 && cha<1000){diff =8;};
					if(cha>=1000 && cha<2000){diff =20;};
					if(cha>=2000){diff =40;};
					
					m += diff;

					if(m>=endmoney)
					{
						m = endmoney;
						
						coinText.text = GameInfo.GetMoneyString(m);
						
						break;
					}

					coinText.text = GameInfo.GetMoneyString(m);
					yield return new WaitForSeconds (0.05f);
					k++;
				}
			}

			// Reached after either branch breaks or ends, so done also turns true when start
			// equals end.
			done = true;
		}
	}
}
