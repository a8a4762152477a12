/// <summary>
/// The scenes in build order. The 2D level scenes "Level1", "Level2" ... follow the named scenes.
/// </summary>
public static class BuildNames
{
	public static readonly string[] s_SceneNames =
	{
		"EntryPoint", "LogoScene", "LandingPage", "MainMenu", "ParentLock", "ParentalSection", "MoreApps",
		"SettingsScene", "PauseMenu", "LevelComplete", "TimerRanOutPopup", "MainLevelScene", "EndlessLevel", "LevelSelect"
	};

	public const string LEVEL_SCENE_PREFIX = "Level";

	/// <summary>
	/// Returns -1 for a name that is not in the build.
	/// </summary>
	public static int GetBuildIndex(string sceneName)
	{
		int index = System.Array.IndexOf(s_SceneNames, sceneName);
		if (index >= 0)
		{
			return index;
		}
		int levelNumber;
		if (sceneName != null && sceneName.StartsWith(LEVEL_SCENE_PREFIX) && int.TryParse(sceneName.Substring(LEVEL_SCENE_PREFIX.Length), System.Globalization.NumberStyles.None, null, out levelNumber) && levelNumber > 0)
		{
			return s_SceneNames.Length + levelNumber - 1;
		}
		return -1;
	}
}
