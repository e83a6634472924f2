/*
 * Links help pages into a chain in which each panel knows its previous and next page. Its buttons
 * show a neighbour and hide the panel itself. Open wires the button handlers and hides both
 * neighbours, so it must be called each time a panel is shown, as UIMain and the two page handlers
 * do.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MonstersReel
{
	public class UIHelpPanel : MonoBehaviour {

		public UIHelpPanel prePanel;
		public UIHelpPanel nextPanel;
		public Button nextButton;
		public Button preButton;
		public Button closeButton;

		// Use this for initialization
		void Start () {
		
		}

		// Update is called once per frame
		void Update () {
		
		}

		public void Open()
		{
			if(nextButton != null)
			{
				// Removing before adding keeps repeated Open calls from stacking duplicate
				// handlers.
				nextButton.onClick.RemoveListener(PressNextButton);
				nextButton.onClick.AddListener(PressNextButton);
			}

			if(preButton != null)
			{
				preButton.onClick.RemoveListener(PressPrevButton);
				preButton.onClick.AddListener(PressPrevButton);
			}

			if(closeButton != null)
			{
				closeButton.onClick.RemoveListener(PressCloseButton);
				closeButton.onClick.AddListener(PressCloseButton);
			}

			if (prePanel != null) {
				prePanel.gameObject.SetActive(false);
			}
			
			if (nextPanel != null) {
				nextPanel.gameObject.SetActive(false);
			}
		}

		void PressPrevButton()
		{
			if (prePanel != null) {
				prePanel.gameObject.SetActive(true);
				// Open runs on the page being shown, so its own buttons get wired and its own
				// neighbours hidden.
				prePanel.Open();
			}
			
			if (nextPanel != null) {
				nextPanel.gameObject.SetActive(false);
			}

			gameObject.SetActive (false);
		}

		void PressNextButton()
		{

			if (prePanel != null) {
				prePanel.gameObject.SetActive(false);
			}
			
			if (nextPanel != null) {
				nextPanel.gameObject.SetActive(true);
				nextPanel.Open();
			}

			gameObject.SetActive (false);
		}

		void PressCloseButton()
		{
			// Hides only this page; neighbours were already hidden by Open.
			gameObject.SetActive (false);
		}
	}
}
