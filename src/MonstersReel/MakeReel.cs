/*
 * Builds a precomputed sequence of spin outcomes and serves them one spin at a time. Make spends a
 * coin budget derived from lines, spins and a return rate. It first fills three scatter bonus
 * reels, then fills one main reel with scatter triggers and with normal and joker scores weighted
 * by band until the budget runs out, shuffling each reel so wins fall on random spins. Scores come
 * from ReelBuffer, so its tables must be loaded before Make runs. The game then picks a reel with
 * SetEventMode and reads and advances per-reel spin positions through GetReelData, AddSpin and the
 * related accessors.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
  
namespace MonstersReel
{
    public class MakeReel : MonoBehaviour
    {       
        private static MakeReel m_instance;   // Our instance to allow this script to be called without a direct connection to any other scripts.
        //감소 변 환수에 따른 릴 코드 배치 설정.
        public bool reLoading = false;
        /// <summary>
        /// Selects which entry of reelData, curSpin, eventSpin and eventTot the spin methods use;
        /// its integer value is the array index.
        /// </summary>
        private ReelTypeAttr eventMode;
        public int totSpin = 20000;
        public int gameLine = 25;
        /// <summary>
        /// Each row sums to 100. Column n is the weight of score band n (n*100 to n*100+99, with
        /// band 9 open-ended). Make turns each weight w into w*10 draws per pass.
        /// </summary>
        double[,] reelDegree = new double[,]{
            {40, 20, 10, 10,  7,  5,  3,  3,  1.5,  0.5  },
            {40, 10, 15, 15,  7,  5,  3,  3,  1.5,  0.5,  },
            {35, 20, 15, 10,  7,  5,  4,  2,  1,    1.0,  },
            {20, 20, 20, 10, 10,  1,  4,  3,  1.5,  0.5  },
            {20, 20, 10, 15, 15,  4,  3,  1.0,1.5,  0.5  },
            {20, 15, 15, 15, 15,  4,  3,  1.0,1.0,  1.0  },
            {30, 20, 10,  5,  5,  5,  5,  10,  5,  5  },
            {30, 20, 10,  5,  2,  2,  8,  8,  10,  5  },
            {30, 15, 15,  5,  2,  2,  2,  2,  8,   8 },
        };    
        //스캐터 출현 기준
        double[,] scatterDegree = new double[,]
        {
            {50, 30, 20},
            {40, 40, 20},
            {50, 40, 10},
            {40, 30, 30},
            {60, 20, 20},
            {60, 30, 10},
            {50, 40, 10},
        };
        /// <summary>
        /// One reel per index, mapping spin position to an encoded outcome; Make fills index 0 and
        /// indexes 2 to 4, and a spin with no key has no win. Positive values are normal scores and
        /// negative ones jokers, while 30000, 40000 or 50000 plus a score marks a scatter trigger.
        /// </summary>
        Dictionary<int, int>[] reelData = new Dictionary<int, int>[5];
        /// <summary>
        /// Current spin position of each reel; Make resets all of them to 0.
        /// </summary>
        int[] curSpin= new int[5];
        /// <summary>
        /// Spins played in the current event, per reel; SetEventMode clears it for the three
        /// scatter modes.
        /// </summary>
        int[] eventSpin = new int[5];
        /// <summary>
        /// Indexes 2 to 4 hold 10, 15 and 20, the same spins-per-event counts Make uses for the
        /// scatter reels at those indexes.
        /// </summary>
        int[] eventTot = new int[] { 0, 0, 10, 15, 20, 0 };

        public static MakeReel Instance
        {
            get
            {
                // Resolves the singleton lazily: an existing component in the scene first,
                // otherwise a new GameObject carrying one.
                if (m_instance == null)
                {
                    m_instance = FindObjectOfType(typeof(MakeReel)) as MakeReel;
                    if (m_instance == null)
                        m_instance = new GameObject("MakeReel", typeof(MakeReel)).GetComponent<MakeReel>();
                }
                return m_instance;
            }
        }

        void Start()
        {
        }

        void Awake()
        {
            // Keeps the generated reels alive across scene loads.
            GameObject.DontDestroyOnLoad(this);
        }

        public IEnumerator SetReloading()
        {
            // Make runs synchronously before the coroutine ends, so the flag reads true only while
            // Make is running.
            reLoading = true;
            // Integer Range excludes its upper bound, so the return rate is 70 to 74 percent.
            int turnrate = UnityEngine.Random.Range(70, 75);
            Make(turnrate);        
            reLoading = false;
            yield break;

        }

        //70~75정도
        public void Make(int turnrate)
        {
            // Every call starts from empty reels, so earlier results are discarded.
            for (int i = 0; i < 5; i++)
                reelData[i] = new Dictionary<int, int>();
            // Budget in coins. Example: 25 lines x 20000 spins x 72% = 360000. Make later sets
            // totSpin to 20010, so a second call uses that spin count instead.
            int totcoin = (int)(gameLine * totSpin * (float)turnrate / 100.0f);
            UnityEngine.Debug.Log("totcoin:" + totcoin);

            // Each list holds every distinct score of one type once, so a uniform pick ignores how
            // many layouts a score has.
            List<int> normalBuffer = ReelBuffer.Instance.GetTypeOfScores(ReelTypeAttr._Normal);
            List<int> scatter3Buffer = ReelBuffer.Instance.GetTypeOfScores(ReelTypeAttr._Scatter3);
            List<int> scatter4Buffer = ReelBuffer.Instance.GetTypeOfScores(ReelTypeAttr._Scatter4);
            List<int> scatter5Buffer = ReelBuffer.Instance.GetTypeOfScores(ReelTypeAttr._Scatter5);
            List<int> jokerBuffer = ReelBuffer.Instance.GetTypeOfScores(ReelTypeAttr._Joker);

            // Between 10 and 19 percent of the budget goes to the scatter reels; sratio is then
            // reused for later random draws.
            int sratio = UnityEngine.Random.Range(10, 20);

            //총 변환 점수에서 스캐터의 점수
            int totScatterCoin = (int)(totcoin * ((float)sratio / 100.0f));
            int[] scatterCoin = new int[3];
            // Picks one of the seven scatterDegree rows. Example: a budget of 360000 at 15% gives
            // 54000, and row 0 splits it into 27000, 16200 and 10800.
            sratio = UnityEngine.Random.Range(0, 7);
            //스캐터 비율 점수계산
            for (int i = 0; i < 3; i++)
            {
                scatterCoin[i] = (int)(totScatterCoin * (scatterDegree[sratio, i] / 100.0));
            }
            int totScatter = 0;
            int[] scatterEA = new int[3];
            int[] gameeventCount = new int[3] { 10, 15, 20 };
            //총 스캐터 해당 계산
            //각 스캐터 출현계산 80~100%
            for (int n = 0; n < 3; n++)
            {
                // n < 0 3스캐터 계산, n < 1 4스캐터 계산, n < 2 5스캐터 계산
                int tmpscattertot = 0;
                int[] scatter_array = new int[20000];
                int scatter_count = 0;
                // Draws normal scores until their sum reaches this scatter reel's share, capped at
                // 10000 draws; the whole sum, overshoot included, leaves the budget.
                for (int i = 0; i < 10000; i++)
                {
                    sratio = UnityEngine.Random.Range(0, normalBuffer.Count);
                    int score = normalBuffer[sratio];
                    scatter_array[scatter_count++] = score;
                    tmpscattertot += score;
                    if (tmpscattertot >= scatterCoin[n])
                        break;
                }
                totcoin -= tmpscattertot;
                //해당 스캐터 점수 / 제작게임 게임임 기대치 정도 으로 설정해 토탈 개수 구함.
                int tmpScatterCount = UnityEngine.Random.Range(gameeventCount[n] / 2, gameeventCount[n]) * scatter_count;
                totScatter += tmpScatterCount;
                // Number of triggers for this event type that go on the main reel: 700 / 10 = 70
                // in the example.
                scatterEA[n] = tmpScatterCount / gameeventCount[n];

                //총합 
                Shuffle(scatter_array, tmpScatterCount);

                // Slots past the drawn scores are zero, so after the shuffle only the paying
                // positions become keys of the scatter reel at index n + 2.
                for (int i = 0; i < tmpScatterCount; i++)
                {
                    if (scatter_array[i] > 0)
                        reelData[n + 2].Add(i, scatter_array[i]);
                }
            }
            UnityEngine.Debug.Log("curcoin1:" + totcoin);
            // Main reel buffer: scatter triggers first, then normal and joker scores, with unused
            // slots left at zero.
            int[] bigTotals = new int[20100];
            int total_count = 0;
            //Scatter Divid 3,4,5
            for (int j = 0; j < 3; j++)
            {
                List<int> eventBuffer = null;
                if (j == 0) eventBuffer = scatter3Buffer;
                if (j == 1) eventBuffer = scatter4Buffer;
                if (j == 2) eventBuffer = scatter5Buffer;
                // Each trigger's payout comes from that scatter type's table and carries an offset
                // so GetReelData can recover the type.
                for (int i = 0; i < scatterEA[j]; i++)
                {
                    sratio = UnityEngine.Random.Range(0, eventBuffer.Count);
                    int score = eventBuffer[sratio];
                    if (j == 0) bigTotals[total_count++] = score + 30000;
                    if (j == 1) bigTotals[total_count++] = score + 40000;
                    if (j == 2) bigTotals[total_count++] = score + 50000;
                    totcoin -= score;
                }
            }
            UnityEngine.Debug.Log("curcoin2:" + totcoin);
            bool budgetSpent = false;
            // Chooses a reelDegree row: 60% for rows 0 to 2, 25% for rows 3 to 5 and 15% for rows
            // 6 to 8.
            sratio = UnityEngine.Random.Range(0, 100);
            int degT = 0;
            if (sratio < 60) degT = UnityEngine.Random.Range(0, 3);
            if (sratio >= 60 && sratio < 85) degT = UnityEngine.Random.Range(3, 6);
            if (sratio >= 85) degT = UnityEngine.Random.Range(6, 9);
            // Repeats passes over the ten bands until the budget goes negative; the entry that
            // crosses zero is kept.
            for (int k = 0; k < 20000; k++)
            {
                for (int n = 0; n < 10; n++)
                {
                    // For example, 1.5 gives 15 draws and 0.5 gives 5 draws.
                    int dtot = (int)(reelDegree[degT, n] * 10);
                    for (int i = 0; i < dtot; i++)
                    {
                        int score = GetNormalScore(n, normalBuffer, jokerBuffer);
                        bigTotals[total_count++] = score;
                        // Jokers arrive negative, so both branches take the score's magnitude from
                        // the budget; a zero score costs nothing and is dropped later.
                        if (score > 0)
                            totcoin -= score;
                        if (score < 0)
                            totcoin += score;
                        if (totcoin < 0)
                        {
                            budgetSpent = true;
                            break;
                        }
                    }
                    if (budgetSpent == true)
                        break;
                }
                if (budgetSpent == true)
                    break;
            }
            UnityEngine.Debug.Log("curcoin3:" + totcoin);
            // Only the first 20000 slots are shuffled and copied, and zero slots become spins with
            // no key.
            int bigtotal = 20000;
            Shuffle(bigTotals, bigtotal);

            for (int i = 0; i < bigtotal; i++)
            {
                if (bigTotals[i] != 0)
                    reelData[0].Add(i, bigTotals[i]);
            }

            // The spin total becomes 20010 and every reel restarts at spin 0.
            totSpin = bigtotal + 10;
            curSpin[0] = 0; curSpin[1] = 0; curSpin[2] = 0; curSpin[3] = 0; curSpin[4] = 0;
        }

        /// <summary>
        /// Draws a score in band deg (deg*100 to deg*100+99, band 9 open-ended), taking 90% of
        /// draws from the normal list and 10% from the joker list, and returns jokers negated.
        /// Example: for deg 3 it accepts 350, or a joker of 320 as -320. After 100 misses it
        /// returns the first normal score whatever its band.
        /// </summary>
        int GetNormalScore(int deg, List<int> normalBuffer, List<int> jokerBuffer)
        {
            for (int i = 0; i < 100; i++)
            {
                int rndscore = UnityEngine.Random.Range(0, 100);
                int sRatio = 0;
                int score = 0;
                //Normal , Joker 
                if (rndscore < 90)
                {
                    sRatio = UnityEngine.Random.Range(0, normalBuffer.Count);
                    score = normalBuffer[sRatio];
                    //deg = 0 100 
                    if (deg == 0 && score < 100) { return score; }
                    if (deg == 1 && score >= 100 && score < 200) { return score; }
                    if (deg == 2 && score >= 200 && score < 300) { return score; }
                    if (deg == 3 && score >= 300 && score < 400) { return score; }
                    if (deg == 4 && score >= 400 && score < 500) { return score; }
                    if (deg == 5 && score >= 500 && score < 600) { return score; }
                    if (deg == 6 && score >= 600 && score < 700) { return score; }
                    if (deg == 7 && score >= 700 && score < 800) { return score; }
                    if (deg == 8 && score >= 800 && score < 900) { return score; }
                    if (deg == 9 && score >= 900) { return score; }
                }
                else
                {
                    sRatio = UnityEngine.Random.Range(0, jokerBuffer.Count);
                    score = jokerBuffer[sRatio];
                    //deg = 0 100 
                    if (deg == 0 && score < 100) { return -score; }
                    if (deg == 1 && score >= 100 && score < 200) { return -score; }
                    if (deg == 2 && score >= 200 && score < 300) { return -score; }
                    if (deg == 3 && score >= 300 && score < 400) { return -score; }
                    if (deg == 4 && score >= 400 && score < 500) { return -score; }
                    if (deg == 5 && score >= 500 && score < 600) { return -score; }
                    if (deg == 6 && score >= 600 && score < 700) { return -score; }
                    if (deg == 7 && score >= 700 && score < 800) { return -score; }
                    if (deg == 8 && score >= 800 && score < 900) { return -score; }
                    if (deg == 9 && score >= 900) { return -score; }
                }
            }
            return normalBuffer[0];
        }

        /// <summary>
        /// Fisher-Yates shuffle of the first tot elements only; Range(0, i + 1) includes i, and
        /// elements from index tot on stay in place.
        /// </summary>
        void Shuffle(int[] a, int tot)
        {
            for (int i = tot - 1; i > 0; --i)
            {
                int randomPos = UnityEngine.Random.Range(0, i + 1);
                // swap arr[i] & arr[randomPos]
                int temp = a[i];
                a[i] = a[randomPos];
                a[randomPos] = temp;
            }
        }

        //검증용 Turn
        public void Log(string str)
        {
            // One file per day, named from today's date as yyyyMMdd, under a Logs folder in the
            // working directory.
            string path = Environment.CurrentDirectory + "\\Logs\\Log" + System.DateTime.Today.ToString("yyyyMMdd") + ".log";
            string dir = Environment.CurrentDirectory + "\\Logs";
            DirectoryInfo dif = new DirectoryInfo(dir);
            FileInfo file = new FileInfo(path);
            try
            {
                // Creates the folder and the file when they are absent and appends otherwise; an
                // IOException is swallowed, so the line is silently lost.
                if (!dif.Exists)
                    Directory.CreateDirectory(dir);  //폴더생성

                if (!file.Exists)
                {
                    using (StreamWriter sw = new StreamWriter(path))
                    {
                        sw.WriteLine(str);
                        sw.Close();
                    }
                }
                else
                {
                    using (StreamWriter w = File.AppendText(path))
                    {
                        w.WriteLine(str);
                        w.Close();
                    }
                }
            }
            catch (IOException)
            {
            }
        }
        /// <summary>
        /// in GameMain , curSpin++
        /// </summary>
        public int GetReelData(out int score)
        {
            // Returns the event code for the current spin of the selected reel and puts its payout
            // in score; a spin with no entry gives 0 and score 0.
            score = 0;
            int ev = 0;
            int curmode = (int)eventMode;
            if (reelData[curmode].ContainsKey(curSpin[curmode]))
            {
                int get = reelData[curmode][curSpin[curmode]];
                //Normal Score
                if (get > 0)
                {
                    ev = 1;
                    score = get;
                }
                //Joker Score
                if (get < 0)
                {
                    ev = 5;
                    score = -get;
                }
                //Scatter 3 Score
                if (get >= 30000 && get < 40000)
                {
                    ev = 2;
                    score = get - 30000;
                }
                //Scatter 4 Score
                if (get >= 40000 && get < 50000)
                {
                    // Scatter values are also positive, so ev was first set to 1 and is
                    // overwritten here. Example: 40250 gives ev 3 and score 250.
                    ev = 3;
                    score = get - 40000;
                }
                //Scatter 5 Score
                if (get >= 50000 && get < 60000)
                {
                    ev = 4;
                    score = get - 50000;
                }
                //게임 소비량
                if (get >= 30000 && get < 60000)
                {
                    // At 25 or more per line a scatter trigger reports ev 0 but keeps its score.
                    if (GameInfo.Instance.betPerLine >= 25)
                        ev = 0;
                }
            }
            return ev;
        }

        /// <summary>
        /// Appends to the caller's lists the spins that have entries within the next 100 positions
        /// of the selected reel, with their raw encoded values; the lists are not cleared first.
        /// </summary>
        public void GetCurReelData(List<int> spin, List<int> score)
        {
            int curmode = (int)eventMode;
            int left = curSpin[curmode];
            for (int i = left; i < left + 100; i++)
            {
                if (reelData[curmode].ContainsKey(i))
                {
                    spin.Add(i);
                    score.Add(reelData[curmode][i]);
                }
            }
        }
        /// <summary>
        /// Switches the reel all spin accessors use; only the three scatter modes restart their
        /// event spin count.
        /// </summary>
        public void SetEventMode(ReelTypeAttr attr)
        {
            eventMode = attr;
            if (attr == ReelTypeAttr._Scatter3) eventSpin[(int)eventMode] = 0;
            if (attr == ReelTypeAttr._Scatter4) eventSpin[(int)eventMode] = 0;
            if (attr == ReelTypeAttr._Scatter5) eventSpin[(int)eventMode] = 0;
        }
        /// <summary>
        /// True for any mode whose integer value is above 0.
        /// </summary>
        public bool IsEventMode()
        {
            if ((int)eventMode > 0)
                return true;
            return false;
        }
        /// <summary>
        /// Sets the position of reel 0 only, whatever the current mode.
        /// </summary>
        public void SetSpin(int cur)
        {
            curSpin[0] = cur;
        }
        public void AddSpin()
        {
            // Advances only the selected reel, so the main reel keeps its position during an
            // event.
            curSpin[(int)eventMode]++;
        }
        public int GetSpin()
        {
            return curSpin[(int)eventMode];
        }
        public int GetEventAbandonSpin()
        {
            return eventSpin[(int)eventMode];
        }
        public int GetEventTotal()
        {
            return eventTot[(int)eventMode];
        }
        public void AddEventAbandonSpin()
        {
            eventSpin[(int)eventMode]++;
        }
    }
}
