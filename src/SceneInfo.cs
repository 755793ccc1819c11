/// <summary>
/// Build indexes of the game's scenes.
/// </summary>
public static class SceneInfo
{
	public const int PreloaderSceneIndex = 0;
	public const int MainMenuSceneIndex = 1;
	public const int BoostersSceneIndex = 2;
	public const int GameSingleplayerSceneIndex = 3;
	public const int GameMultiplayerSceneIndex = 4;
	public const int TournamentFlowSceneIndex = 5;
}
