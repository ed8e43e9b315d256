/*
 * Runs a five-minute free-gift timer that carries over between sessions. The last collection is
 * stored in PlayerPrefs as seconds since a fixed UTC epoch, and Start and UpdateTimeReference
 * derive remainingTime from it. Ticker counts down once per second, and ActivateGift swaps the
 * countdown for the gift image. CollectGift stores the current time, restarts the countdown and
 * grants stars through GameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftsController : MonoBehaviour
{
	[SerializeField] private Image giftImage;
	[SerializeField] private Text timeText;

	/// <summary>
	/// 300 seconds. GameController reads remainingTime to schedule notifications when the app
	/// pauses.
	/// </summary>
	private static int DEFAULT_GIFT_TIME = 300;
	private static readonly int GIFT_CURRENCY = 10;

	public UIController uicontroller;
	private bool isActivated;
	public int remainingTime;

	void Start()
	{
		var epoch = new System.DateTime(2017, 01, 01, 0, 0, 0, System.DateTimeKind.Utc);
		var currentTime = (int)(System.DateTime.UtcNow - epoch).TotalSeconds;

		// A missing key is set 300 seconds in the past, so on first launch remainingTime is 0 and
		// the gift is ready at once.
		if (!PlayerPrefs.HasKey("lastGiftCollectionTime"))
		{
			PlayerPrefs.SetInt("lastGiftCollectionTime", currentTime - DEFAULT_GIFT_TIME);
		}

		// Example: collected 120 s ago gives 300 − 120 = 180 remaining, shown as "03\n00".
		remainingTime = DEFAULT_GIFT_TIME - (currentTime - PlayerPrefs.GetInt("lastGiftCollectionTime"));

		if (remainingTime <= 0)
		{
			ActivateGift();
		}
		else
		{
			timeText.text = ConvertToMS(remainingTime);
			InvokeRepeating("Ticker", 1, 1);
		}
		uicontroller = UIController._instance;
	}

	/// <summary>
	/// Called when the app resumes, because Ticker stops counting in the background. CancelInvoke
	/// comes first so two tickers never run at once.
	/// </summary>
	public void UpdateTimeReference()
	{
		var epoch = new System.DateTime(2017, 01, 01, 0, 0, 0, System.DateTimeKind.Utc);
		var currentTime = (int)(System.DateTime.UtcNow - epoch).TotalSeconds;

		if (!PlayerPrefs.HasKey("lastGiftCollectionTime"))
		{
			PlayerPrefs.SetInt("lastGiftCollectionTime", currentTime - DEFAULT_GIFT_TIME);
		}

		remainingTime = DEFAULT_GIFT_TIME - (currentTime - PlayerPrefs.GetInt("lastGiftCollectionTime"));

		if (remainingTime <= 0)
		{
			ActivateGift();
		}
		else
		{
			timeText.text = ConvertToMS(remainingTime);
			CancelInvoke("Ticker");
			InvokeRepeating("Ticker", 1, 1);
		}
	}

	void Ticker()
	{
		remainingTime--;
		timeText.text = ConvertToMS(remainingTime);
		if (remainingTime <= 0)
		{
			ActivateGift();
		}
	}

	void ActivateGift()
	{
		CancelInvoke("Ticker");
		timeText.gameObject.SetActive(false);
		giftImage.gameObject.SetActive(true);
		isActivated = true;
	}

	public void CollectGift()
	{
		AudioController.instance.PlayEffect("Tap", 0.8f);
		// The tap sound plays even when no gift is ready.
		if (!isActivated) return;

		var epoch = new System.DateTime(2017, 01, 01, 0, 0, 0, System.DateTimeKind.Utc);
		var currentTime = (int)(System.DateTime.UtcNow - epoch).TotalSeconds;

		PlayerPrefs.SetInt("lastGiftCollectionTime", currentTime);
		timeText.gameObject.SetActive(true);
		giftImage.gameObject.SetActive(false);
		isActivated = false;

		remainingTime = DEFAULT_GIFT_TIME;
		timeText.text = ConvertToMS(remainingTime);
		InvokeRepeating("Ticker", 1, 1);

		uicontroller.GotCoins("You got " + GIFT_CURRENCY + " Stars, come back in 5 minutes for more ^_^");
		GameController._instance.UpdateCurrency(GIFT_CURRENCY);
		Debug.Log("Give Gift Here");
	}

	/// <summary>
	/// Splits the seconds into zero-padded minutes and seconds on two lines, for example 125 gives
	/// "02\n05".
	/// </summary>
	public string ConvertToMS(int seconds)
	{
		int minutes = seconds / 60;
		int rem = seconds - minutes * 60;
		string result = (minutes < 10 ? "0" + minutes : minutes.ToString()) + "\n";
		result += rem < 10 ? "0" + rem : rem.ToString();

		return result;
	}
}
