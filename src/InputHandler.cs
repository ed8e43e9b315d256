using UnityEngine;

/// <summary>
/// Starts a game on a tap on the main menu. canTakeInput is off while a panel is open and comes
/// back 0.5 s after the main menu does (UIController).
/// </summary>
public class InputHandler : MonoBehaviour
{
	public bool canTakeInput;

	void Update()
	{
		if (canTakeInput && GameController._instance.currentPlayerState == PlayerStates.MainMenu && Input.GetMouseButtonDown(0))
		{
			canTakeInput = false;
			UIController._instance.BtnPlay();
		}
	}
}
