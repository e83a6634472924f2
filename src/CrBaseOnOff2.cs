using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A blink that ends by itself: once the action is set, the graphic (Text or Image) on its object
/// is switched off and on every blinkTime seconds, blinkCount switches in all, and left shown.
/// </summary>
public class CrBaseOnOff2 : MonoBehaviour
{
	float blinkTime = 0.3f;
	int blinkCount = 10;

	int left = 0;
	float timer = 0.0f;

	void Update()
	{
		if (left == 0)
			return;

		timer += Time.deltaTime;
		if (timer >= blinkTime)
		{
			timer = 0.0f;
			left--;
			Graphic g = GetComponent<Graphic>();
			g.enabled = !g.enabled;
		}
	}

	public void SetAction(bool on)
	{
		left = on ? blinkCount : 0;
		timer = 0.0f;
		GetComponent<Graphic>().enabled = true;
	}
}
