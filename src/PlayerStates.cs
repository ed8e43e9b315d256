/// <summary>
/// The player's phases, from the main menu through play and respawn to the reward panel.
/// </summary>
public enum PlayerStates
{
	MainMenu,
	Starting,
	Playing,
	Respawning,
	RewardPanel
}
