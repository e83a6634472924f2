/*
 * Opens one dialog of a shared scene, chosen by the static combineAttr that other scenes set
 * before loading it. Start compares that value against each mode and activates the matching dialog
 * object. When no other value has been set, the charge dialog is shown.
 */
using UnityEngine;

public class LobbyCombine : MonoBehaviour 
{
	/// <summary>
	/// Static, so the choice made in the previous scene is still there after the load; it keeps its
	/// last value between visits.
	/// </summary>
	public static CombineAttr combineAttr = CombineAttr.Charge;
	public GameObject chargeDlg;
	public GameObject outcomeDlg;
	public GameObject qnaListDlg;
	public GameObject qnaViewDlg;
	public GameObject qnaWriteDlg;
	public GameObject noticeDlg;
	public GameObject noticeContDlg;
	public GameObject scorePanelDlg;
	public GameObject stScorePanelDlg;

	// Use this for initialization
	void Start () 
	{
		// Each check is separate, but a single value can match only one mode, so exactly one
		// dialog opens for any listed mode.
		if (combineAttr == CombineAttr.Charge) {
			chargeDlg.SetActive(true);
		}
		if (combineAttr == CombineAttr.Outcome) {
			outcomeDlg.SetActive(true);
		}
		if (combineAttr == CombineAttr.QnAList) {
			qnaListDlg.SetActive(true);
		}
		if (combineAttr == CombineAttr.QnAView) {
			qnaViewDlg.SetActive(true);
		}
		if (combineAttr == CombineAttr.QnAWrite) {
			qnaWriteDlg.SetActive(true);
		}
		if (combineAttr == CombineAttr.Notice) {
			noticeDlg.SetActive(true);
		}
		if (combineAttr == CombineAttr.NoticeCont) {
			noticeContDlg.SetActive(true);
		}
		if (combineAttr == CombineAttr.ScorePanel) {
			scorePanelDlg.SetActive(true);
		}
		if (combineAttr == CombineAttr.STScorePanel) {
			stScorePanelDlg.SetActive(true);
		}
	}

	private void CheckCRC1234()
	{
		int a = 0;
		for (int i = 0; i < 100; i++) {
			a = i;
			if (i == 10)
				return;
		}
	}

	// Update is called once per frame
	void Update () 
	{
	}
}
