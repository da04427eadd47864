/*
 * Runs a pick-a-card daily reward. Choosing a card locks the others and asks the server which
 * reward was won; the chosen card flips to show it, and a second later the remaining cards flip to
 * random distinct decoys. Claim then grants the won item in the server's quantity and restores
 * every card for the next round. rewardToWin and quantity carry the server result from the
 * response through to Claim.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewards : MonoBehaviour {

	public Button[] rewardButtons;
	public Animator[] rewardAnim;
	public GameObject[] unflipIcon;
	public Image[] rewardIcon;
	public Sprite[] rewardIconList;

	public GameObject textText, claimButton, claimText, blur;

	string platform;
	int rewardToWin, quantity;

	/// <summary>
	/// Sprite indexes already shown this round; the won index is added first so no decoy repeats
	/// it.
	/// </summary>
	List<int> rewards_list = new List<int> ();

	void Awake ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			platform = "ANDROID";
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			platform = "IOS";
		} else {
			platform = "DEVELOPMENT";
		}
	}

	public void SelectDailyReward(int no){
		
		blur.SetActive (true);

		for (int i = 0; i < rewardButtons.Length; i++) {

			if (i != no) {
				rewardButtons [i].interactable = false;
			} 

		}

		// FacebookManager.userID is sent as fb_id, and a null id concatenates as an empty value.
		StartCoroutine (GetDailyReward(FacebookManager.userID, platform, no));

	}

	IEnumerator GetDailyReward (string fb_id, string src, int no){

		string para = "fb_id=" + fb_id + "&src=" + src;

		WWW result = new WWW (API.instance.ip + API.instance.dailyUrl + para);

		yield return result;

		if (result.error != null) {
			// On a transport error the same request starts again immediately with the same
			// arguments, and the cards stay locked until a response arrives.
			StartCoroutine (GetDailyReward (fb_id, src, no));	
		} else {

			DailyRewardResponse res = JsonUtility.FromJson<DailyRewardResponse> (result.text);

			if (res.status_code == 200) {
				
				Debug.Log ("daily reward is " + res.daily_reward);
				quantity = res.quantity;
				ShowReward (res.daily_reward, no);

			} else {
				AndroidNativeFunctions.ShowToast (res.msg, true);
				blur.SetActive (false);

				// A non-200 reply unlocks every card so the player can pick again.
				for (int i = 0; i < rewardButtons.Length; i++) {
					rewardButtons [i].interactable = true;
				}
			}

		}

	}

	void ShowReward(string reward, int no){
		rewards_list.Clear ();
		// Stripping the prefix leaves the digit: "pk_daily_item04" gives "4", stored here as
		// sprite index 3 and below as reward number 4.
		rewards_list.Add (int.Parse(reward.Replace("pk_daily_item0", string.Empty)) - 1);
		rewardToWin = int.Parse(reward.Replace("pk_daily_item0", string.Empty));

		Debug.Log (reward.Replace("pk_daily_item0", string.Empty));

		unflipIcon [no].SetActive (true);

		// Codes 01 to 09 pick rewardIconList[0] to [8]; any other code leaves the card's sprite
		// unchanged.
		if (reward == "pk_daily_item01") {
			rewardIcon [no].sprite = rewardIconList [0];
		} else if (reward == "pk_daily_item02") {
			rewardIcon [no].sprite = rewardIconList [1];
		} else if (reward == "pk_daily_item03") {
			rewardIcon [no].sprite = rewardIconList [2];
		} else if (reward == "pk_daily_item04") {
			rewardIcon [no].sprite = rewardIconList [3];
		} else if (reward == "pk_daily_item05") {
			rewardIcon [no].sprite = rewardIconList [4];
		} else if (reward == "pk_daily_item06") {
			rewardIcon [no].sprite = rewardIconList [5];
		} else if (reward == "pk_daily_item07") {
			rewardIcon [no].sprite = rewardIconList [6];
		} else if (reward == "pk_daily_item08") {
			rewardIcon [no].sprite = rewardIconList [7];
		} else if (reward == "pk_daily_item09") {
			rewardIcon [no].sprite = rewardIconList [8];
		} 

		rewardAnim [no].SetTrigger ("flip");

		textText.SetActive (false);
		claimButton.SetActive (true);
		claimText.SetActive (true);

		StartCoroutine (fillReward (no, 1.0f));
	}

	IEnumerator fillReward(int no, float delay){
		yield return new WaitForSeconds (delay);

		for (int i = 0; i < rewardIcon.Length; i++) {
			if (no != i) {
				rewardAnim [i].SetTrigger ("flip");
				// Random.Range with int bounds excludes the upper one, so a is 0 to 8; rewardIcon
				// must have no more than nine entries or this loop can never find an unused index.
				int a = Random.Range (0, 9);

				while (rewards_list.Contains (a)) {
					a = Random.Range (0, 9);
				}

				rewards_list.Add (a);

				rewardIcon [i].sprite = rewardIconList [a];
				var tempColor = rewardIcon [i].color;
				// Decoys are drawn at half opacity; Claim restores full alpha.
				tempColor.a = 0.5f;
				rewardIcon [i].color = tempColor;

				unflipIcon [i].SetActive (true);
			} 
		}

	}

	public void Claim () {

		// Numbers follow the server code digits: 1 adds gems, 3 refills lives and ignores
		// quantity, and the rest buy boosters at price 0 through the AnimationManager on this same
		// object.
		if (rewardToWin == 1) {
			//gems
			InitScript.Instance.AddGems (quantity);
		} else if (rewardToWin == 2) {
			//colorful_bomb
			GetComponent<AnimationManager> ().BuyBoost (BoostType.Colorful_bomb, 0, quantity);
		} else if (rewardToWin == 3) {
			//life
			InitScript.Instance.RestoreLifes ();
		} else if (rewardToWin == 4) {
			GetComponent<AnimationManager> ().BuyBoost (BoostType.Hand, 0, quantity);
		} else if (rewardToWin == 5) {
			GetComponent<AnimationManager> ().BuyBoost (BoostType.Packages, 0, quantity);
		} else if (rewardToWin == 6) {
			GetComponent<AnimationManager> ().BuyBoost (BoostType.Stripes, 0, quantity);
		} else if (rewardToWin == 7) {
			GetComponent<AnimationManager> ().BuyBoost (BoostType.Bomb, 0, quantity);
		} else if (rewardToWin == 8) {
			GetComponent<AnimationManager> ().BuyBoost (BoostType.ExtraMoves, 0, quantity);
		} else if (rewardToWin == 9) {
			GetComponent<AnimationManager> ().BuyBoost (BoostType.Random_color, 0, quantity);
		}
			
		GetComponent<AnimationManager>().CloseMenu();

		textText.SetActive(true);
		claimButton.SetActive (false);
		claimText.SetActive (false);
		blur.SetActive (false);

		// The length of unflipIcon drives the loop, so rewardButtons and rewardIcon need at least
		// as many entries.
		for (int i = 0; i < unflipIcon.Length; i++) {
			unflipIcon [i].SetActive (false);
			rewardButtons [i].interactable = true;
			var tempColor = rewardIcon [i].color;
			tempColor.a = 1f;
			rewardIcon [i].color = tempColor;
		}
	}

}
