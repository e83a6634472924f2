using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blinks the graphic (Text or Image) on its object while the action is on: it is switched off
/// and on every blinkTime seconds. Turning the action off leaves the graphic shown.
/// </summary>
public class CrBaseOnOff : MonoBehaviour
{
	float blinkTime = 0.3f;

	bool action = false;
	float timer = 0.0f;

	void Update()
	{
		if (!action)
			return;

		timer += Time.deltaTime;
		if (timer >= blinkTime)
		{
			timer = 0.0f;
			Graphic g = GetComponent<Graphic>();
			g.enabled = !g.enabled;
		}
	}

	public void SetAction(bool on)
	{
		action = on;
		timer = 0.0f;
		GetComponent<Graphic>().enabled = true;
	}
}
