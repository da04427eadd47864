/*
 * Forwards boost purchases to InitScript's singleton and hides its own object when a menu closes.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour {

	public void BuyBoost (BoostType boostType, int price, int count) {
		InitScript.Instance.BuyBoost (boostType, price, count);
	}

	public void CloseMenu () {
		gameObject.SetActive (false);
	}
}
