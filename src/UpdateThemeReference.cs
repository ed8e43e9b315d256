/*
 * Refreshes the theme label for the highlighted card whenever this object is enabled.
 */
using UnityEngine;

public class UpdateThemeReference : MonoBehaviour
{
    void OnEnable()
    {
        GameController._instance._ThemeSelection.UpdateSelectedTheme();
    }
}
