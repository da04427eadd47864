/*
 * Stores each level's stars in PlayerPrefs under "Level<n>Stars" and publishes itself as _instance
 * in Awake. The latest reached level is found by counting up from 1 to the first level without
 * stars: stars on levels 1 and 2 give 3.
 */
using UnityEngine;

public class LevelsMap : MonoBehaviour, IMapProgressManager {

	public static LevelsMap _instance;

	void Awake () {
		_instance = this;
	}

	public int LoadLevelStarsCount (int level) {
		return PlayerPrefs.GetInt ("Level" + level + "Stars");
	}

	public void SaveLevelStarsCount (int level, int starsCount) {
		PlayerPrefs.SetInt ("Level" + level + "Stars", starsCount);
	}

	public void ClearLevelProgress (int level) {
		SaveLevelStarsCount (level, 0);
	}

	// The first level that has no stars yet.
	public int GetLastestReachedLevel () {
		int level = 1;
		while (LoadLevelStarsCount (level) > 0)
			level++;
		return level;
	}
}
