/*
 * Holds the game state, Map by default, and publishes itself as THIS in Awake.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

	public static LevelManager THIS;

	public GameState gameStatus = GameState.Map;

	void Awake () {
		THIS = this;
	}
}
