/*
 * Animates a star's scale and alpha toward targets over Duration seconds in FixedUpdate. Start
 * runs InitialRandom to fade the star in. StartLerp then flips a bright or large star toward dim
 * or small, and the reverse.
 */
using UnityEngine;

public class Stars : MonoBehaviour
{
	public Vector3 initialScale;
	public Vector3 finalScale;

	public float initialAlpha;
	public float finalAlpha;

	public float Duration;
	float lerpTime;
	bool isLerping;


	public SpriteRenderer spr;

	// Use this for initialization
	void Start()
	{
		spr = GetComponent<SpriteRenderer>();
		InitialRandom();
	}

	// Update is called once per frame
	void FixedUpdate()
	{
		if (isLerping)
		{
			lerpTime += Time.deltaTime;
			// Vector3.Lerp and Mathf.Lerp clamp t to 1, so the final step lands exactly on the
			// targets before isLerping is turned off.
			var lerp = lerpTime / Duration;
			transform.localScale = Vector3.Lerp(initialScale, finalScale, lerp);

			var lerpedAlpha = Mathf.Lerp(initialAlpha, finalAlpha, lerp);
			Color _newColor = spr.color;
			_newColor.a = lerpedAlpha;
			spr.color = _newColor;
			if (lerp >= 1)
			{
				isLerping = false;
			}
		}
	}

	/// <summary>
	/// Flips each star. Alpha above 0.5 fades to 0–0.3, otherwise it rises to 0.7–1. Scale x above
	/// 0.25 shrinks to 0–0.2, otherwise it grows to 0.3–0.5.
	/// </summary>
	public void StartLerp()
	{
		initialAlpha = spr.color.a;
		if(initialAlpha > 0.5f)
        {
			finalAlpha = Random.Range(0.0f, 0.3f);
        }
        else
        {
			finalAlpha = Random.Range(0.7f, 1.0f);
		}

		initialScale = transform.localScale;
		// Sizes are compared on x alone, and the three axes are always set to the same value.
		if(initialScale.x > 0.25)
        {
			var _value = Random.Range(0.0f, .2f);
			finalScale = new Vector3(_value, _value, _value);
		}
        else
        {
			var _value = Random.Range(.3f, .5f);
			finalScale = new Vector3(_value, _value, _value);
		}		

		lerpTime = 0;
		// Overrides any Duration set in the inspector, so each flip takes one second.
		Duration = 1;
		isLerping = true;
	}

	public void InitialRandom()
	{
		initialAlpha = spr.color.a;
		// The first fade-in aims at alpha 0.5 to 1 and a scale of 0.4 to 0.6.
		finalAlpha = Random.Range(0.5f, 1f);

		initialScale = transform.localScale;
		var _value = Random.Range(0.4f, .6f);
		finalScale = new Vector3(_value, _value, _value);

		lerpTime = 0;
		Duration = 1;
		isLerping = true;
	}
}
