/*
 * Switches the scene between game modes: ChangeMode picks the 1-based entry in ModeSettings,
 * toggles that entry's objects, and returns its plane speed for the caller to assign.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameModeController : MonoBehaviour
{
	public ModeSelector currentGameMode;

	public List<ModeSelector> ModeSettings = new List<ModeSelector>();

	public float ChangeMode(int index)
	{
		currentGameMode = ModeSettings[index - 1];

		for (int i = 0; i < currentGameMode.ObjectsToActivate.Length; i++)
		{
			currentGameMode.ObjectsToActivate[i].SetActive(true);
		}

		// Deactivation runs after activation, so an object in both lists ends up inactive.
		for (int i = 0; i < currentGameMode.ObjectsToDeactivate.Length; i++)
		{
			currentGameMode.ObjectsToDeactivate[i].SetActive(false);
		}

		return currentGameMode.planeCircularSpeed;
	}
}

[Serializable]
public class ModeSelector
{
	public GameObject[] ObjectsToActivate;
	public GameObject[] ObjectsToDeactivate;

	public float planeCircularSpeed;
}
