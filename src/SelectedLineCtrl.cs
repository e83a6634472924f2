/*
 * Highlights paylines. Start hides every line image, and SetActive shows or hides one by an index
 * that must lie within lineImg.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedLineCtrl : MonoBehaviour
{
    public Image[] lineImg;
    
    void Start()
    {
        GameReset();
    }

    // 게임 리셋처리
    public void GameReset()
    {
        for (int i = 0; i < lineImg.Length; i++)
        {
            lineImg[i].enabled = false;
        }
    }

    public void SetActive(int lineindex, bool n)
    {
        lineImg[lineindex].enabled = n;
    }
}
