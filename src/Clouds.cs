/*
 * Each frame compares the latest reached map level with the last one it applied and, only when it
 * changes, pushes that level into the "level" parameter of the cloud animators.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Sprites;
using UnityEngine.EventSystems;

public class Clouds : MonoBehaviour {

	public Animator[] clouds;
	public int islandCount;

    int currentLevel;

	// Use this for initialization
	void Start () {
		
	}
	

	void Update () {
		if (currentLevel == LevelsMap._instance.GetLastestReachedLevel ()) {

		} else {
			// The loop starts at 1, so the animator at index 0 never receives the level.
			for (int i = 1; i < clouds.Length; i++) {
				clouds [i].SetInteger ("level", LevelsMap._instance.GetLastestReachedLevel ());
			}

            currentLevel = LevelsMap._instance.GetLastestReachedLevel ();

		}

		

	}

	void OpenClouds(){

		for (int i = 1; i < clouds.Length; i++) {
			clouds [i].SetInteger ("level", LevelsMap._instance.GetLastestReachedLevel ());
		}

	}

}
