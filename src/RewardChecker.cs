/*
 * Polls the reward checker endpoint once at start, then every refreshRate seconds while the map is
 * shown, keeping the spin counter, spin button glow and daily reward flag in step with the server.
 * A true daily flag opens the Daily panel under CanvasGlobal if it is closed. SpinToWin also
 * writes spin_count and its text after each spin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardChecker : MonoBehaviour {

	public float refreshRate;
	/// <summary>
	/// Countdown in seconds, reloaded from refreshRate after each poll.
	/// </summary>
	float refresh_rate;
	public int spin_count;
	public Text spin_count_text;

	public bool dailyReward;

	public GameObject spinBubble;
    public Image SpinButton;
    public Sprite spinImg;
    public Sprite spinGlowImg;

	void Start () {
		refresh_rate = refreshRate;

		// A request is made when either a Facebook id or a stored msisdn exists; it is skipped
		// only when both are missing.
		if (FacebookManager.userID == null && PlayerPrefs.GetString("msisdn", string.Empty) == string.Empty){
			Debug.Log ("NO FB AND MSISDN");
		}else{
			StartCoroutine (checkReward (PlayerPrefs.GetString("msisdn")));
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (LevelManager.THIS.gameStatus == GameState.Map) {
			// The countdown pauses outside the Map state and resumes from where it stopped.
			refresh_rate -= Time.deltaTime;
			if (refresh_rate <= 0) {
				if (FacebookManager.userID == null && PlayerPrefs.GetString("msisdn", string.Empty) == string.Empty){
					Debug.Log ("NO FB AND MSISDN");
				}else{
					StartCoroutine (checkReward (PlayerPrefs.GetString("msisdn")));
				}
				refresh_rate = refreshRate;
			} 
		} 

	}

	IEnumerator checkReward(string msisdn){

		string para = "fb_id=" + FacebookManager.userID + "&msisdn=" + msisdn;

		WWW result = new WWW (API.instance.ip + API.instance.checkerUrl + para);

		yield return result;

		if (result.error != null) {
			StartCoroutine (checkReward (msisdn));
		} else {

			checkerResponse res = JsonUtility.FromJson<checkerResponse> (result.text);

			if (res.status_code == 200) {

				if (res.subscription_spins > 0) {
					spinBubble.SetActive (true);
                    SpinButton.sprite = spinGlowImg;
				} else {
					spinBubble.SetActive (false);
                    SpinButton.sprite = spinImg;
                }

				spin_count = res.subscription_spins;
				spin_count_text.text = res.subscription_spins.ToString ();

				// The value is compared in upper case, so "true" in any letter case counts.
				if (res.daily_reward.ToUpper() == "TRUE") {
					
					dailyReward = true; 

					if (!(GameObject.Find ("CanvasGlobal").transform.Find ("Daily").gameObject.activeSelf)) {

						GameObject.Find ("CanvasGlobal").transform.Find ("Daily").gameObject.SetActive (true);

					}
						

				} else {

					dailyReward = false;
				}


			} else {
				AndroidNativeFunctions.ShowToast (res.msg, true);
			}

		}

	}

}
