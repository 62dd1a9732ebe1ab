using UnityEngine;

/// <summary>
/// Holds the chapter being played, as saved under "ChallengeStgNum".
/// </summary>
public class AppManager {
	public static AppManager instance = new AppManager();

	public int iChallengeStgNum = PlayerPrefs.GetInt("ChallengeStgNum");
}
