/*
 * Builds the final 3x3 slot board by writing a FruitsAttr into each of the nine slotCtrl entries,
 * then scores it with the FSlotsResultCheck component on the same GameObject. MakeNormal and
 * MakeNormalContainHoldLines aim for a requested score using ReelData from FruitsItemCodePack, the
 * MakeEvent methods do the same for event spins, and MakeNormalFail produces a losing board. Most
 * generators are retry loops that randomize the board, score it and keep the first board that
 * meets the goal, falling back to a losing board otherwise. Shared state links the calls: the
 * cherry2/cherry3/bell/bar counters, saveReel (the last accepted board, returned by GetSaveReel),
 * a saved ReelData replayed by a later MakeNormalFail, and the call flag read once by GetCall.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FSlotsRegisterCode2 : MonoBehaviour {

	[NonSerialized]
	public int cherry2;
	[NonSerialized]
	public int cherry3;
	[NonSerialized]
	public int bell;
	[NonSerialized]
	public int bar;

	//디버그 용
	[NonSerialized]
	public ReelData debugReelData;

	public FSlotOneCtrl[] slotCtrl;

	/// <summary>
	/// hRate holds a weight for each of the ten symbols; Start turns the weights into half-open
	/// ranges [sRate[k], eRate[k]) so that a draw from 0..99 selects the symbol whose range
	/// contains it.
	/// </summary>
	int[] hRate = new int[10];
	int[] sRate = new int[10];
	int[] eRate = new int[10];

	//콜그림장 위함
	bool call;

	//실패도리삼 확인
	int saveScore;
	ReelData saveReelData;

	//릴 정보 공개
	int[] saveReel = new int[9];

	YUIChatBox chatBox;

	//정답 그림장 찾기 위해
	List<ReelFindData> reelFindData = new List<ReelFindData>();
	/// <summary>
	/// A candidate board from MakeHoldGrid: the nine symbol values plus the combined CheckScore and
	/// CheckPool result.
	/// </summary>
	public class ReelFindData {

		public int score;
		public int[] reel = new int[9];
	}


	void Start() {

		hRate [0] = 10;
		hRate [1] = 10;
		hRate [2] = 10;
		hRate [3] = 10;
		hRate [4] = 10;
		hRate [5] = 10;
		hRate [6] = 10;
		hRate [7] = 10;
		hRate [8] = 10;
		hRate [9] = 10;

		// With every weight at 10, symbol k covers 10k to 10k+9, so a draw of 37 selects symbol 3.
		// The weights must add up to 100, or draws above the total match no range and that slot
		// keeps its previous symbol.
		int to = 0;
		for ( int i = 0; i < 10; ++i ) {
			
			sRate[i] = to;
			to += hRate[i];
			eRate[i] = to;
		}

		chatBox = FindObjectOfType<YUIChatBox>();
	}

	/// <summary>
	/// Returns the array itself, so the caller sees any later writes to saveReel.
	/// </summary>
	public int[] GetSaveReel() {

		return saveReel;
	}

	// Update is called once per frame
	void Update () {
	
	}
		
	/// <summary>
	/// Only the last loop decides the board: each slot gets test[i] cast to FruitsAttr, which
	/// overwrites the blank and BAR3 values written before it.
	/// </summary>
	public void TestSituation() {

		for(int i = 0; i < 9; ++i ) {
			int index = UnityEngine.Random.Range( 0, 9 );
			slotCtrl[i].finalResult = FruitsAttr.F_BLANK;
		}
			
		slotCtrl[0].finalResult = FruitsAttr.F_BAR3;
		slotCtrl[1].finalResult = FruitsAttr.F_BAR3;
		slotCtrl[2].finalResult = FruitsAttr.F_BAR3;
		slotCtrl[3].finalResult = FruitsAttr.F_BAR3;
		slotCtrl[4].finalResult = FruitsAttr.F_BAR3;
		slotCtrl[5].finalResult = FruitsAttr.F_BAR3;
		slotCtrl[6].finalResult = FruitsAttr.F_BAR3;
		slotCtrl[7].finalResult = FruitsAttr.F_BAR3;
		slotCtrl[8].finalResult = FruitsAttr.F_BAR3;

		int[] test = new int[]{ 6,2,2,1,1,0,0,0,1 };

		for(int i = 0; i < 9; ++i ) {
			slotCtrl[i].finalResult = (FruitsAttr)test[i];
		}
	}
		
	public void ResetCounter() {

		cherry2 = 0;
		cherry3 = 0;
		bell = 0;
		bar = 0;
	}

	/// <summary>
	/// Makes up to 100 weighted random boards. On each board one random symbol from 1..6 goes on
	/// either the first two or the last two cells of one of the eight lines (the side draw splits
	/// 50/50 at 30). The method returns true on the first board that scores zero in both checks.
	/// </summary>
	bool MakeNormalFailDeep() {

		// The eight lines as cell triples of a row-major 3x3 grid: three rows, two diagonals,
		// three columns.
		int[,] alls = new int[,] {
			{ 3,4,5 }, { 0,1,2 }, { 6,7,8 },
			{ 0,4,8 }, { 6,4,2 }, { 0,3,6 }, { 1,4,7 }, { 2,5,8 }
		};

		//짧은 컷때 대응
		for ( int i = 0; i < 100; ++i ) {
		
			//먼저 판을 100프로 막아준다
			for ( int j = 0; j < 9; ++j ) {

				int index = UnityEngine.Random.Range(0,100);

				for(int k = 0; k < 10; ++k ) {
					if ( index >= sRate[k] && index < eRate[k] ) {
						slotCtrl[j].SetFinalResult((FruitsAttr)k);
						break;
					}
				}
			}

			//8개 줄에서 랜덤으로 양사이드 사탕으로 채워주낟.
			int candyAttr = UnityEngine.Random.Range(1,7);
			int rchan = UnityEngine.Random.Range(0,8);
			int side = UnityEngine.Random.Range(0,60);

			if ( side < 30 ) {
				int r0 = alls[rchan,0];
				int r1 = alls[rchan,1];

				slotCtrl[r0].SetFinalResult((FruitsAttr)candyAttr);
				slotCtrl[r1].SetFinalResult((FruitsAttr)candyAttr);
			}

			if ( side >= 30 ) {
				int r0 = alls[rchan,1];
				int r1 = alls[rchan,2];

				slotCtrl[r0].SetFinalResult((FruitsAttr)candyAttr);
				slotCtrl[r1].SetFinalResult((FruitsAttr)candyAttr);
			}

			if ( GetComponent<FSlotsResultCheck>().CheckScore(true) == 0 && GetComponent<FSlotsResultCheck>().CheckPool() == 0 ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sources are tried in this order: a pending call board, then the saved board, then 200
	/// weighted random boards, then a fixed board. The first two are used only when no slot is
	/// held.
	/// </summary>
	public void MakeNormalFail() {

		//콜 그림장이 있다면
		if ( SpinCodePack.Instance.callReelData != null && IsExistHold() == false ) {
			MakeNormalFromCall();
			WWWLocated.Instance.Log(" 콜 그림장 출력 ");
			return;
		}

		if ( saveReelData != null && IsExistHold() == false ) {
		
			// The counters are copied from the saved data before the replay so that readers of
			// cherry2, cherry3, bell and bar see its counts.
			cherry2 = saveReelData.cherry2;
			cherry3 = saveReelData.cherry3;
			bell = saveReelData.bell;
			bar = saveReelData.bar;
			bool made = MakeReelJumsoo(saveReelData, saveScore);
			WWWLocated.Instance.Log(" 저장된 그림장 출력 : line - " + saveReelData.line);
			// Cleared so the saved board is replayed only once. A miss uses it up too and goes on
			// to a random loss below.
			saveReelData = null;
			if ( made == true ) {
				return;
			}
		}

		// A losing board carries no cherry, bell or bar counts, so the counters are zeroed before
		// any board is generated.
		ResetCounter();

		int eve = UnityEngine.Random.Range( 0,100 );

		// The method accepts the first weighted random board that scores zero in both CheckScore
		// and CheckPool.
		for ( int i = 0; i < 200; ++i ) {
			
			//컷라인 없는 조합들을 구현해주자
			for(int j = 0; j < 9; ++j ) {

				int index = UnityEngine.Random.Range(0,100);

				for(int k = 0; k < 10; ++k ) {
					if ( index >= sRate[k] && index < eRate[k] ) {
						slotCtrl[j].SetFinalResult((FruitsAttr)k);
						break;
					}
				}
			}

			if ( GetComponent<FSlotsResultCheck>().CheckScore(true) == 0 && GetComponent<FSlotsResultCheck>().CheckPool() == 0 ) {
				return;
			}
		}


		//그래도 없을정도로 맘에 안들때 그냥 내보내자.
		int[,] reals = new int[,] {
			{ 4,2,1,3,5,8,1,5,4 },
			{ 4,4,1,1,2,5,5,1,2 },
			{ 5,2,1,1,6,3,1,9,1 }
		};

		// This fallback takes one of the three fixed boards at random and applies it without a
		// score check.
		int main = UnityEngine.Random.Range(0,3);

		for(int i = 0; i < 9; ++i ) {
			slotCtrl[i].SetFinalResult((FruitsAttr)reals[main,i]);
		}
	}

	bool IsExistHold() {

		for ( int i = 0; i < 9; ++i ) {
			if ( slotCtrl[i].hold == true ) {
				return true;
			}
		}
		return false;
	}



	/// <summary>
	/// For each line with two held cells, the third cell is set to the value of the first cell in
	/// the pair; the code does not check that the two held values match. For example, if cells 0
	/// and 1 are held and cell 0 holds BAR3, cell 2 becomes BAR3. Later rules overwrite earlier
	/// ones, so cell 8 can be set by the row rule, then the diagonal rule, then the column rule.
	/// These writes go to finalResult directly and do not go through SetFinalResult.
	/// </summary>
	void InsertHoldLastOffset() {

		//가로 비교
		if ( slotCtrl[0].hold == true && slotCtrl[1].hold == true ) {
			slotCtrl[2].finalResult = slotCtrl[0].finalResult;
		} 
		if ( slotCtrl[0].hold == true && slotCtrl[2].hold == true ) {
			slotCtrl[1].finalResult = slotCtrl[0].finalResult;
		}
		if ( slotCtrl[1].hold == true && slotCtrl[2].hold == true ) {
			slotCtrl[0].finalResult = slotCtrl[1].finalResult;
		}
		if ( slotCtrl[3].hold == true && slotCtrl[4].hold == true ) {
			slotCtrl[5].finalResult = slotCtrl[3].finalResult;
		}
		if ( slotCtrl[3].hold == true && slotCtrl[5].hold == true ) {
			slotCtrl[4].finalResult = slotCtrl[3].finalResult;
		}
		if ( slotCtrl[4].hold == true && slotCtrl[5].hold == true ) {
			slotCtrl[3].finalResult = slotCtrl[4].finalResult;
		}
		if ( slotCtrl[6].hold == true && slotCtrl[7].hold == true ) {
			slotCtrl[8].finalResult = slotCtrl[6].finalResult;
		}
		if ( slotCtrl[6].hold == true && slotCtrl[8].hold == true ) {
			slotCtrl[7].finalResult = slotCtrl[6].finalResult;
		}
		if ( slotCtrl[7].hold == true && slotCtrl[8].hold == true ) {
			slotCtrl[6].finalResult = slotCtrl[7].finalResult;
		}

		//세로 비교
		if ( slotCtrl[0].hold == true && slotCtrl[4].hold == true ) {
			slotCtrl[8].finalResult = slotCtrl[0].finalResult;
		}
		if ( slotCtrl[0].hold == true && slotCtrl[8].hold == true ) {
			slotCtrl[4].finalResult = slotCtrl[0].finalResult;
		}
		if ( slotCtrl[4].hold == true && slotCtrl[8].hold == true ) {
			slotCtrl[0].finalResult = slotCtrl[4].finalResult;
		}
		if ( slotCtrl[6].hold == true && slotCtrl[4].hold == true ) {
			slotCtrl[2].finalResult = slotCtrl[6].finalResult;
		}
		if ( slotCtrl[6].hold == true && slotCtrl[2].hold == true ) {
			slotCtrl[4].finalResult = slotCtrl[6].finalResult;
		}
		if ( slotCtrl[4].hold == true && slotCtrl[2].hold == true ) {
			slotCtrl[6].finalResult = slotCtrl[4].finalResult;
		}
		if ( slotCtrl[0].hold == true && slotCtrl[3].hold == true ) {
			slotCtrl[6].finalResult = slotCtrl[0].finalResult;
		}
		if ( slotCtrl[0].hold == true && slotCtrl[6].hold == true ) {
			slotCtrl[3].finalResult = slotCtrl[0].finalResult;
		}
		if ( slotCtrl[3].hold == true && slotCtrl[6].hold == true ) {
			slotCtrl[0].finalResult = slotCtrl[3].finalResult;
		}
		if ( slotCtrl[1].hold == true && slotCtrl[4].hold == true ) {
			slotCtrl[7].finalResult = slotCtrl[1].finalResult;
		}
		if ( slotCtrl[1].hold == true && slotCtrl[7].hold == true ) {
			slotCtrl[4].finalResult = slotCtrl[1].finalResult;
		}
		if ( slotCtrl[4].hold == true && slotCtrl[7].hold == true ) {
			slotCtrl[1].finalResult = slotCtrl[4].finalResult;
		}
		if ( slotCtrl[2].hold == true && slotCtrl[5].hold == true ) {
			slotCtrl[8].finalResult = slotCtrl[2].finalResult;
		}
		if ( slotCtrl[2].hold == true && slotCtrl[8].hold == true ) {
			slotCtrl[5].finalResult = slotCtrl[2].finalResult;
		}
		if ( slotCtrl[5].hold == true && slotCtrl[8].hold == true ) {
			slotCtrl[2].finalResult = slotCtrl[5].finalResult;
		}
	}

	/// <summary>
	/// Scores 1000 uniformly random boards, with the held-line fill applied when holdlast is true.
	/// It appends a copy of each board on which FSlotsResultCheck reports no cherry2, cherry3, bell
	/// or bar event. The list is not cleared here, so the caller must clear it first.
	/// </summary>
	void MakeHoldGrid( ref List<ReelFindData> reelFindData, bool holdlast ) {

		for(int i = 0; i < 1000; ++i ) {
			
			for(int j = 0; j < 9; ++j ) {
				int ind = UnityEngine.Random.Range(0,10);
				slotCtrl[j].SetFinalResult((FruitsAttr)ind);
			}

			if ( holdlast == true ) {
				InsertHoldLastOffset();
			}

			int score = GetComponent<FSlotsResultCheck>().CheckScore(true) + GetComponent<FSlotsResultCheck>().CheckPool();

			bool con = true;
			if ( GetComponent<FSlotsResultCheck>().cherry2Event > 0 ||
				GetComponent<FSlotsResultCheck>().cherry3Event > 0 ||
				GetComponent<FSlotsResultCheck>().bellEvent > 0 ||
				GetComponent<FSlotsResultCheck>().barEvent > 0 ) {
			
				con = false;
			}

			if ( con == true ) {
				ReelFindData datas = new ReelFindData();
				datas.score = score;
				for(int j = 0; j < 9; ++j ) {
					datas.reel[j] = (int)slotCtrl[j].finalResult;
				}
				reelFindData.Add(datas);
			}
		}
	}

	/// <summary>
	/// Looks up ReelData for the target score and counts. With no held slot, MakeReelJumsoo builds
	/// the board. If the lookup returns null or MakeReelJumsoo misses, the spin falls through to
	/// MakeNormalFail.
	/// </summary>
	public void MakeNormal(int score, int ch2, int ch3, int bellc, int barc) {
		
		ReelData rdata = FruitsItemCodePack.Instance.GetReelData( GameReelType.노말, score, ch2, ch3, bellc, barc );

		if ( rdata != null ) {

			cherry2 = rdata.cherry2;
			cherry3 = rdata.cherry3;
			bell = rdata.bell;
			bar = rdata.bar;

			//홀드 섞인 처리가 필요하다
			if ( IsExistHold() == true ) {

				reelFindData.Clear();

				//컷라인을  포함하고 있으면 실패
				if ( cherry2 > 0 || cherry3 > 0 || bell > 0 || bar > 0 ) {
					
					// A slot is held at this point, so the MakeNormalFail call below skips this
					// saved data. A later loss with no held slot replays it.
					saveReelData = FruitsItemCodePack.Instance.CopyReelDataFromCurrent();
					saveScore = score;

					MakeNormalFail();
					SpinCodePack.Instance.spinLock = 1;
					return;
				} else {

					// With holdType 0, 40 percent of spins fill held lines; holdType 1 never does.
					// Any other holdType value adds no candidates, so the spin ends in
					// MakeNormalFail.
					if ( GameInfo.Instance.holdType == 0 ) {
						bool holdLast = false;
						if ( UnityEngine.Random.Range( 0,100) < 40 ) {
							holdLast = true;
						}
						MakeHoldGrid(ref reelFindData, holdLast);
					}

					if ( GameInfo.Instance.holdType == 1 ) {
						MakeHoldGrid(ref reelFindData, false);
					}

					// Picks the candidate whose score is closest to the target, and the first one
					// wins a tie. For a target of 30 with candidates 25 and 40, the gaps are 5 and
					// 10, so 25 is chosen.
					int focus = 0;
					int gap = 100000000;
					for(int i = 0; i < reelFindData.Count; ++i ) {
						int comp = Mathf.Abs(score - reelFindData[i].score);
						if ( comp < gap ) {
							focus = i;
							gap = comp;
						}
					}

					if ( reelFindData.Count == 0 ) {
						MakeNormalFail();
						return;
					}

					//도리삼만 맞게
					if ( gap > 20 ) {
						if ( reelFindData[focus].score > score ) {
							
							MakeNormalFail();
							return;
						}
					}


					for(int i = 0; i < 9; ++i ) {
						slotCtrl[i].SetFinalResult((FruitsAttr)reelFindData[focus].reel[i]);
						saveReel[i] = (int)slotCtrl[i].finalResult;
					}
					return;
				}
			}
				
			//그림장 산출을 함수로 따로 빼놓아서 정답 스코어를 얻을 때까지 반복하게 하자
			if ( MakeReelJumsoo(rdata, score) == true ) {
				return;
			}
		}

		MakeNormalFail();
	}

	/// <summary>
	/// For a balance below zero and a score of 100 or more, the target is swapped for one of 10,
	/// 14, 18 or 20, and the difference is added to pig money. For example, a score of 120 with 14
	/// drawn gives AddPigMoney(106), and the target becomes 14.
	/// </summary>
	public void MakeNormalContainHoldLines(int score, int ch2, int ch3, int bellc, int barc) {

		ReelData rdata = FruitsItemCodePack.Instance.GetReelData( GameReelType.노말, score, ch2, ch3, bellc, barc );

		if ( rdata != null ) {

			//마이너스 계좌인데 3만원 줄 이상이 나왔으면 이 2만원으로 줄여준다.
			if ( MyInfo.Instance.GetPigMoney() < 0 && score >= 100 ) {
				
				int[] allowScore = new int[] {
					10,14,18,20
				};

				int index = UnityEngine.Random.Range(0,4);

				rdata = FruitsItemCodePack.Instance.GetReelData( GameReelType.노말, allowScore[index], 0,0,0,0 );
				if ( rdata == null ) {
					MakeNormalFail();
					return;
				}

				int offset = score - allowScore[index];
				MyInfo.Instance.AddPigMoney( offset );

				score = allowScore[index];
			}

			cherry2 = rdata.cherry2;
			cherry3 = rdata.cherry3;
			bell = rdata.bell;
			bar = rdata.bar;

			//홀드 섞인 처리가 필요하다
			if ( IsExistHold() == true ) {

				//1000번 루틴을 돌면서 정답을 찾음
				bool hit = false;
				int[] reel = new int[9];
				int comp = 100000000;
				// With a held slot, the method takes the first of up to 1000 uniform random boards
				// that scores above zero, whatever its amount, and copies that board's event
				// counts into the counters.
				for(int i = 0; i < 1000; ++i ) {
			
					for(int j = 0; j < 9; ++j ) {

						int ind = UnityEngine.Random.Range(0,10);
						slotCtrl[j].SetFinalResult((FruitsAttr)ind);
					}
					int alls = GetComponent<FSlotsResultCheck>().CheckScore(true) + GetComponent<FSlotsResultCheck>().CheckPool();

					//일반조합 아니라면
					if ( alls > 0 ) {
						hit = true;
						comp = alls;
						for(int j = 0; j < 9; ++j ) {
							reel[j] = (int)slotCtrl[j].finalResult;
						}
						cherry2 = GetComponent<FSlotsResultCheck>().cherry2Event;
						cherry3 = GetComponent<FSlotsResultCheck>().cherry3Event;
						bell = GetComponent<FSlotsResultCheck>().bellEvent;
						bar = GetComponent<FSlotsResultCheck>().barEvent;
						break;
					}
				}
			
				// If no board scored, or the balance is below that board's score, the target score
				// is added to pig money and the spin is a loss. Otherwise the found score is
				// deducted: a balance of 50 and a found score of 30 leave 20.
				if ( hit == false ) {
					MyInfo.Instance.AddPigMoney( score );
					MakeNormalFail();
				} else {
					
					if ( MyInfo.Instance.GetPigMoney() < comp ) {
						MyInfo.Instance.AddPigMoney( score );
						MakeNormalFail();
					} else {
						MyInfo.Instance.AddPigMoney( -comp );
						for(int i = 0; i < 9; ++i ) {
							slotCtrl[i].SetFinalResult((FruitsAttr)reel[i]);
							saveReel[i] = (int)slotCtrl[i].finalResult;
						}
					}
				}

				return;
			}

			//그림장 산출을 함수로 따로 빼놓아서 정답 스코어를 얻을 때까지 반복하게 하자
			if ( MakeReelJumsoo(rdata, score) == true ) {
				return;
			}
		}

		MakeNormalFail();
	}

	/// <summary>
	/// Each try places random symbols, then overwrites every cell whose rdata.number value is zero
	/// or more. A try is accepted only when the combined score equals the target exactly. After 100
	/// misses the method returns false and leaves the last random board in place.
	/// </summary>
	bool MakeReelJumsoo(ReelData rdata, int score) {
		
		//최소 점수 정답 처리도 해준다.
		for ( int i = 0; i < 100; ++i ) {
			
			//컷라인 없는 조합들을 구현해주자
			for(int j = 0; j < 9; ++j ) {

				int index = UnityEngine.Random.Range(0,10);
				slotCtrl[j].SetFinalResult((FruitsAttr)index);
			}

			//그림장 손질하여 절취선 만들어주자
			for(int j = 0; j < 9; ++j ) {
				if ( rdata.number[j] >= 0 ) {
					slotCtrl[j].SetFinalResult((FruitsAttr)rdata.number[j]);
				}
			}
				
			int points = GetComponent<FSlotsResultCheck>().CheckScore(true) + GetComponent<FSlotsResultCheck>().CheckPool();
			if ( points == score ) {

				for ( int j = 0; j < 9; ++j ) {
					saveReel[j] = (int)slotCtrl[j].finalResult;
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Tries the small targets in ascending order, with ten boards each, and returns the first
	/// score reached. A null lookup or 70 misses give a losing board and a return of 0.
	/// </summary>
	public int MakeReelSmallerJumsoo() {

		int[] allows = new int[] {
			2,4,5,7,8,10,12
		};

		for(int i = 0; i < 7; ++i ) {
			
			//줄이 하나 남아있는 카운팅 도리삼
			int plus = allows[i];

			for(int j = 0; j < 10; ++j ) {

				ReelData rdata = FruitsItemCodePack.Instance.GetReelData( GameReelType.노말, plus, 0, 0,0,0 );
				if ( rdata == null ) {
					MakeNormalFail();
					return 0;
				}
			
				//일단 그림판 만들고
				for(int s = 0; s < 9; ++s ) {

					int index = UnityEngine.Random.Range(0,10);
					slotCtrl[s].SetFinalResult((FruitsAttr)index);
				}

				//확정 테이블만 넣어준다
				for ( int k = 0; k < 9; ++k ) {
					if ( rdata.number[k] >= 0 ) {
						slotCtrl[k].SetFinalResult((FruitsAttr)rdata.number[k]);
					}
				}

				int score = GetComponent<FSlotsResultCheck>().CheckScore(true) + GetComponent<FSlotsResultCheck>().CheckPool();

				if ( score == plus ) {
					
					for ( int k = 0; k < 9; ++k ) {
						saveReel[k] = (int)slotCtrl[k].finalResult;
					}

					return plus;
				}
			}
		}

		MakeNormalFail();
		return 0;
	}

	/// <summary>
	/// Slot symbols are drawn from initNumbers[0..9], and slot 0 is set to the event's symbol
	/// (cherry 0, bell 4, bar 10). The method stops at the first board with zero event score; if
	/// none is found in 200 tries, the last board stays. These writes go to finalResult directly.
	/// </summary>
	public void MakeEventFail(REventAttr eattr) {

		//랜덤 돌리면서 정답때까지 출력해준다.
		int[] initNumbers = new int[] {
			0,5,6,7,8,9,11,11,11,11,11
		};

		//0:체리 4:벨 10:바
		if ( eattr == REventAttr.체리 ) {
			initNumbers[0] = 0;
		}
		if ( eattr == REventAttr.벨 ) {
			initNumbers[0] = 4;
		}
		if ( eattr == REventAttr._1바 ) {
			initNumbers[0] = 10;
		}

		for ( int i = 0; i < 200; ++i ) {

			for(int j = 0; j < 9; ++j ) {

				int ind = UnityEngine.Random.Range(0,10);
				slotCtrl[j].finalResult = (FruitsAttr)initNumbers[ind];
			}

			if ( GetComponent<FSlotsResultCheck>().CheckEventScore( true, eattr ) == 0 ) {
				break;
			}
		}
	}

	/// <summary>
	/// Returns 0 when no data is found, 1 when the built board scores the target exactly, and 2 on
	/// a mismatch; both 0 and 2 first make an event loss. Bar events use their own reel type.
	/// debugReelData keeps the first lookup even when the target is later capped to 40, 50, 60 or
	/// 70.
	/// </summary>
	public int MakeEventSuccess(REventAttr eattr, int score) {

		GameReelType type = GameReelType.이벤트;
		if ( eattr == REventAttr._1바 ) {
			type = GameReelType.바이벤트;
		}

		ReelData rdata = FruitsItemCodePack.Instance.GetReelData( type, score, 0, 0,0,0 );
		debugReelData = rdata;

		if ( rdata == null ) {
			MakeEventFail(eattr);
			return 0;
		}

		//마이너스 계좌인데 3만원 줄 이상이 나왔으면 이 2만원으로 줄여준다.
		if ( MyInfo.Instance.GetPigMoney() < 0 && score >= 100 ) {

			//전이벤트에서만 해당
			int[] allowScore = new int[] {
				40,50,60,70
			};

			int index = UnityEngine.Random.Range(0,4);

			rdata = FruitsItemCodePack.Instance.GetReelData( type, allowScore[index], 0,0,0,0 );
			if ( rdata == null ) {
				MakeEventFail(eattr);
				return 0;
			}

			int offset = score - allowScore[index];
			MyInfo.Instance.AddPigMoney( offset );

			score = allowScore[index];
		}

		for ( int i = 0; i < 9; ++i ) {

			// A value of 0 becomes the event's own symbol and -1 becomes blank. Any other negative
			// value leaves that slot unchanged.
			if ( rdata.number[i] >= 0 ) {

				//이벤트별로 출력 형식을 바꿔준다.
				if ( rdata.number[i] == 0 ) {
					if ( eattr == REventAttr.체리 ) {
						slotCtrl[i].SetFinalResult( FruitsAttr.F_CHERRY );
					}

					if ( eattr == REventAttr.벨 ) {
						slotCtrl[i].SetFinalResult( FruitsAttr.F_JONG );
					}

					if ( eattr == REventAttr._1바 ) {
						slotCtrl[i].SetFinalResult( FruitsAttr.F_SBAR );
					}

				} else {
					slotCtrl[i].SetFinalResult( (FruitsAttr)rdata.number[i]);
				}
			}

			if ( rdata.number[i] == -1 ) {
				slotCtrl[i].SetFinalResult( FruitsAttr.F_BLANK );
			}
		}

		int dataScore = GetComponent<FSlotsResultCheck>().CheckEventScore( true, eattr );
		if ( dataScore == score ) {

			for( int i = 0; i < 9; ++i ) {
				saveReel[i] = (int)slotCtrl[i].finalResult;
			}

			return 1;
		} else {
			MakeEventFail(eattr);
			return 2;
		}
	}

	/// <summary>
	/// Expects callReelData to be non-null and copies all nine cells as they stand. It clears
	/// callReelData so the call board plays once, and sets call for GetCall.
	/// </summary>
	void MakeNormalFromCall() {
		
		ReelData rdata = SpinCodePack.Instance.callReelData;

		cherry2 = rdata.cherry2;
		cherry3 = rdata.cherry3;
		bell = rdata.bell;
		bar = rdata.bar;

		for(int i = 0; i < 9; ++i ) {
			slotCtrl[i].finalResult = (FruitsAttr)rdata.number[i];
			saveReel[i] = (int)slotCtrl[i].finalResult;
		}
		SpinCodePack.Instance.callReelData = null;
		call = true;
	}

	/// <summary>
	/// Returns 1 once after a call board has been shown, clearing the flag, and 0 after that.
	/// </summary>
	public int GetCall() {
		if ( call == true ) {
			call = false;
			return 1;
		}
		return 0;
	}
}
