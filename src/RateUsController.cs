/*
 * Counts ShowRateUI calls in PlayerPrefs and shows the rating overlay and panel when the count
 * passes a stored threshold, the user hasn't rated and the network is reachable.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUsController : MonoBehaviour {
    public GameObject overlay;
    public GameObject panel;
    private readonly string isRatedKey = "KEY_IsRated";
    private readonly string showRateUiKey = "KEY_ShowRateUI";
    private readonly string nextTimeShow = "KEY_NextTimeShow";

	// Use this for initialization
	void Start () {
		
	}
	
    public void ShowRateUI()
    {
        PlayerPrefs.SetInt(showRateUiKey, PlayerPrefs.GetInt(showRateUiKey) + 1);
        if (PlayerPrefs.GetInt(showRateUiKey) > PlayerPrefs.GetInt(nextTimeShow) && PlayerPrefs.GetInt(isRatedKey) == 0 && Application.internetReachability != NetworkReachability.NotReachable)
        {
            overlay.SetActive(true);
            panel.SetActive(true);
            // Raising the threshold by 50 spaces out prompts: the first call shows it (count 1 >
            // 0), and the next is at count 51.
            PlayerPrefs.SetInt(nextTimeShow, PlayerPrefs.GetInt(nextTimeShow) + 50);
        }
    }

    public void CancelButton()
    {
        panel.SetActive(false);
        // Invoke finds the method by name, so the string must match HideOverlay.
        Invoke("HideOverlay", 1f);
    }

    public void YesButton()
    {
        // A flag of 1 stops ShowRateUI from ever showing the panel again.
        PlayerPrefs.SetInt(isRatedKey, 1);
        panel.SetActive(false);
        Invoke("HideOverlay", 1f);
    }

    void HideOverlay()
    {
        overlay.SetActive(false);
    }
}
