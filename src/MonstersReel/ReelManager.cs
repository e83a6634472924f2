/*
 * Declares a component that only persists across scene loads, and a plain record of one paying
 * line's number and its per-reel results.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MonstersReel
{
    public class ReelManager : MonoBehaviour
    {
        public ReelManager()
        {
        }

        void Awake()
        {
            GameObject.DontDestroyOnLoad(this);
        }

        void Start()
        {
        }
        void Update()
        {
        }
    }

    public class LotteryLine
    {
        public int lineNum;
        public List<int> reelOffset = new List<int>();//릴에서 라인별 위치.
        public List<int> reelImgIndex = new List<int>();//릴 결과의 이미지
        public List<int> reelDataIndex = new List<int>();//릴결과의 코드
    }
}
