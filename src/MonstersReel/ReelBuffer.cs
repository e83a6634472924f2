/*
 * Holds the outcome tables that reel generation draws from. ReadReelBuffer loads three text tables
 * from Resources into six type slots and groups rows by score, so each distinct score keeps a list
 * of 15-number layouts. Callers can get the distinct scores of a type, a random layout for a given
 * score, or every layout of a type in order. ReadReelBuffer must run first, as the type slots stay
 * null until then.
 */
using UnityEngine;
using System.Collections.Generic;


namespace MonstersReel
{
    public class ReelBuffer : MonoBehaviour
    {

        // 1 : Joker
        // 3 : Get Wild X 3
        // 4 : Get Wild X 4
        // 5 : Get Wild X 5
        //score - reelData
        //reelData - short[15]
        //scoretype(normal.scatter,joker) - score list
        public class ReelData
        {
            /// <summary>
            /// Fifteen symbol codes for one layout, read from fields 2 to 16 of a table row.
            /// </summary>
            public short[] number = new short[15];
        }
        public class ReelScore
        {
            public int score = 0;
            /// <summary>
            /// Every layout loaded for this score, in table order.
            /// </summary>
            public List<ReelData> reelData = new List<ReelData>();
        }
        public class ReelType
        {
            public List<ReelScore> reelScore = new List<ReelScore>();
        }
        /// <summary>
        /// Indexed by the type number in field 1 of each row.
        /// </summary>
        ReelType[] reelType = new ReelType[6];
        static ReelBuffer m_instance;   // Our instance to allow this script to be called without a direct connection to any other scripts.
        public static ReelBuffer Instance
        {
            get
            {
                // Same lazy lookup-or-create singleton as MakeReel.
                if (m_instance == null)
                {
                    m_instance = FindObjectOfType(typeof(ReelBuffer)) as ReelBuffer;
                    if (m_instance == null)
                        m_instance = new GameObject("ReelBuffer", typeof(ReelBuffer)).GetComponent<ReelBuffer>();
                }
                return m_instance;
            }
        }

        void Start()
        {
        }

        void Awake()
        {
            GameObject.DontDestroyOnLoad(this);
        }


        //리소스들을 미리 로드해 점수에 따른 코드를 할당한다.
        public void ReadReelBuffer()
        {
            // Recreates all six type slots, so a repeat call starts from empty tables.
            for (int i = 0; i < 6; i++)
                reelType[i] = new ReelType();
            LoadResource("ScoreTable1");
            LoadResource("ScoreTable2");
            LoadResource("ScoreTable3");
        }

        /// <summary>
        /// Linear search that returns null when the type has no entry with that score.
        /// </summary>
        ReelScore FindReelScore(int type, int score)
        {
            for (int i = 0; i < reelType[type].reelScore.Count; i++)
            {
                if (reelType[type].reelScore[i].score == score)
                    return reelType[type].reelScore[i];
            }
            return null;
        }

        public void LoadResource(string name)
        {
            TextAsset txtasset = (TextAsset)Resources.Load(name);
            string table_string = txtasset.text;
            string[] table_line = table_string.Split('\n');
            for (int i = 0; i < table_line.Length; i++)
            {
                // Only lines with more than 10 comma fields count as data, so shorter ones such as
                // blank lines are skipped; a non-numeric field makes Convert.ToInt32 throw.
                string[] table_item = table_line[i].Split(',');
                //return score data
                if (table_item.Length > 10)
                {
                    int score = System.Convert.ToInt32(table_item[0]);
                    int type = System.Convert.ToInt32(table_item[1]);

                    //해당 스코어 타입 찾는다
                    ReelScore rs1 = FindReelScore(type, score);
                    // Rows with the same type and score share one entry, each adding another
                    // layout to it.
                    if (rs1 == null)
                    {
                        rs1 = new ReelScore();
                        rs1.score = score;
                        reelType[type].reelScore.Add(rs1);  //기존에 없다면 새로 추가해 만든다.
                    }

                    ReelData rd = new ReelData();
                    for (int m = 2; m < 17; m++)
                    {
                        int data = System.Convert.ToInt32(table_item[m]);
                        rd.number[m - 2] = (short)data;
                    }
                    rs1.reelData.Add(rd);    //리일리스트 추가.
                }
            }
        }

        public List<int> GetTypeOfScores(ReelTypeAttr type)
        {
            // One entry per distinct score, in load order.
            List<int> scores = new List<int>();           
            for (int i = 0; i < reelType[(int)type].reelScore.Count; i++)
            {
                int score = reelType[(int)type].reelScore[i].score;
                scores.Add(score);
            }
            return scores;
        }

        /// <summary>
        /// Returns a random layout for the score, or 15 values of -1 when the type has no such
        /// score.
        /// </summary>
        public int[] GetReelData(ReelTypeAttr type, int score)
        {
            int[] data = new int[15];
            for (int i = 0; i < data.Length; i++)
                data[i] = -1;
            ReelScore rs = FindReelScore((int)type, score);
            if (rs == null)
                return data;
            int rnd = Random.Range(0, rs.reelData.Count);
            for (int i = 0; i < data.Length; i++)
                data[i] = rs.reelData[rnd].number[i];
            return data;
        }

        int[] layoutOffset = new int[6];
        /// <summary>
        /// Hands out every layout of a type in table order, one per call. scoreOffset selects the
        /// score and layoutOffset the layout within it, each per type.
        /// </summary>
        public int[] GetReelData(ReelTypeAttr type, out int score)
        {
            int[] data = new int[15];
            for (int i = 0; i < data.Length; i++)
                data[i] = -1;
            int rtype = (int)type;
            ReelScore rs = reelType[rtype].reelScore[scoreOffset[rtype]];
            score = rs.score;
            for (int i = 0; i < data.Length; i++)
                data[i] = rs.reelData[layoutOffset[rtype]].number[i];
            // Example: for a score with three layouts, the third call returns layout 2, then
            // resets layoutOffset and moves scoreOffset to the next score.
            layoutOffset[rtype]++;
            if (layoutOffset[rtype] >= rs.reelData.Count)
            {
                scoreOffset[rtype]++;
                layoutOffset[rtype] = 0;
            }
            return data;
        }
        /// <summary>
        /// Per type, the index of the score the sequential GetReelData is reading.
        /// </summary>
        int[] scoreOffset = new int[6];
        void Update()
        {
        }
    }
}
