/*
 * Keeps gems, lives and boost counts in PlayerPrefs under "Gems", "Lifes" and each boost's enum
 * name. Awake publishes the last awoken instance as Instance. BuyBoost adds the count and takes
 * the price in one call.
 */
using UnityEngine;

public class InitScript : MonoBehaviour {

	public static InitScript Instance;

	public int CapOfLife = 5;

	void Awake () {
		Instance = this;
	}

	public void AddGems (int count) {
		PlayerPrefs.SetInt ("Gems", PlayerPrefs.GetInt ("Gems") + count);
	}

	public void RestoreLifes () {
		PlayerPrefs.SetInt ("Lifes", CapOfLife);
	}

	public void BuyBoost (BoostType boostType, int price, int count) {
		PlayerPrefs.SetInt (boostType.ToString (), PlayerPrefs.GetInt (boostType.ToString ()) + count);
		PlayerPrefs.SetInt ("Gems", PlayerPrefs.GetInt ("Gems") - price);
	}
}
