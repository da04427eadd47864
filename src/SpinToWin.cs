/*
 * Drives the subscription spin wheel. Spin asks the server for a reward, maps its code to a number
 * 1 to 6 and feeds that number to the wheel animator; Claim grants it and resets the buttons. The
 * remaining spin count from each response is written into the shared RewardChecker. Reward 6
 * grants an extra spin through a second request instead of an item, and reward and quantity carry
 * the server result from SpinReward to Claim.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpinToWin : MonoBehaviour {

	[SerializeField] private Animator spinItWinIt;
	[SerializeField] private GameObject spinButton, claimButton, rewardView, closeButton, claimCloseButton;
	[SerializeField] private AnimationManager animManager;
	[SerializeField] private RewardChecker checker;

	public int reward;

	private string platform;
	private int quantity;

	void Awake(){
		if (Application.platform == RuntimePlatform.Android) {
			platform = "ANDROID";
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			platform = "IOS";
		} else {
			platform = "DEVELOPMENT";
		}												
	}

	public void Spin(){
		
		closeButton.SetActive (false);
		spinButton.SetActive (false);
		claimButton.SetActive (true);
		// Claim is shown but disabled while the request runs, and nothing in this class turns it
		// back on.
		claimButton.GetComponent<Button> ().interactable = false;
		StartCoroutine (SpinReward (PlayerPrefs.GetString("msisdn")));

	}

	public void Claim(){

		if (reward == 1) {
			//gems
			InitScript.Instance.AddGems (quantity);
		} else if (reward == 2) {
			// Rewards 2 to 5 buy boosters at price 0 through the AnimationManager on this object,
			// in the server's quantity.
			GetComponent<AnimationManager> ().BuyBoost (BoostType.Hand, 0, quantity);
		} else if (reward == 3) {
			GetComponent<AnimationManager> ().BuyBoost (BoostType.ExtraMoves, 0, quantity);
		} else if (reward == 4) {
			GetComponent<AnimationManager> ().BuyBoost (BoostType.Bomb, 0, quantity);
		} else if (reward == 5) {
			GetComponent<AnimationManager> ().BuyBoost (BoostType.Random_color, 0, quantity);

        } else if (reward == 6)
        {
            StartCoroutine(AddSpin(PlayerPrefs.GetString("msisdn", string.Empty)));
        }

		// The reset runs at once for every reward, including 6, whose AddSpin reply repeats it and
		// closes the menu again.
		spinButton.SetActive (true);
		claimButton.SetActive (false);
		rewardView.SetActive (false);
		closeButton.SetActive (true);
		claimCloseButton.SetActive (false);

		animManager.CloseMenu ();
	}


	IEnumerator SpinReward(string msisdn){

		// msisdn comes from PlayerPrefs, where Subscribe stores it after a verified code, and may
		// be empty.
		string para = "msisdn=" + msisdn + "&src=" + platform;

		WWW result = new WWW (API.instance.ip + API.instance.subscriptionUrl + para);

		yield return result;

		if (result.error != null) {
			// A transport error restarts the request immediately with the same number until a
			// response comes.
			StartCoroutine (SpinReward (msisdn));	
		} else {

			SubRewardResponse res = JsonUtility.FromJson<SubRewardResponse> (result.text);

			if (res.status_code == 200) {

				quantity = res.quantity;
				checker.spin_count = res.remaining_spin;
				checker.spin_count_text.text = res.remaining_spin.ToString ();

				// Codes pk_sub_item01 to 06 become reward 1 to 6; an unknown code keeps the
				// previous reward value.
				if (res.subscription_reward == "pk_sub_item01") {
					reward = 1;
				} else if (res.subscription_reward == "pk_sub_item02") {
					reward = 2;
				} else if (res.subscription_reward == "pk_sub_item03") {
					reward = 3;
				} else if (res.subscription_reward == "pk_sub_item04") {
					reward = 4;
				} else if (res.subscription_reward == "pk_sub_item05") {
					reward = 5;
				} else if (res.subscription_reward == "pk_sub_item06") {
                    reward = 6;
                }

				spinItWinIt.SetInteger ("reward", reward);

                // The "spin" parameter picks a wheel animation: reward 6 always uses 1, and others
                // get a random 1 to 3, since Random.Range excludes its int upper bound.
                if (reward == 6)
                {
                    spinItWinIt.SetInteger("spin", 1);
                }
                else
                {
                    spinItWinIt.SetInteger("spin", Random.Range(1, 4));
                }
				

			} else {
				// A non-200 reply restores the close and spin buttons so the player can try again.
				AndroidNativeFunctions.ShowToast (res.msg, true);
				closeButton.SetActive (true);
				spinButton.SetActive (true);
				claimButton.SetActive (false);
			}

		}
		
	}

    IEnumerator AddSpin(string msisdn)
    {

        string para = "msisdn=" + msisdn;

        WWW result = new WWW(API.instance.ip + API.instance.addSpinUrl + para);

        yield return result;

        if (result.error != null)
        {
            StartCoroutine(AddSpin(msisdn));
        }
        else
        {

            Response res = JsonUtility.FromJson<Response>(result.text);

            if (res.status_code == 200)
            {
                spinButton.SetActive(true);
                claimButton.SetActive(false);
                rewardView.SetActive(false);
                closeButton.SetActive(true);
                claimCloseButton.SetActive(false);

                animManager.CloseMenu();
            }
            else
            {
                AndroidNativeFunctions.ShowToast(res.msg, true);
            }

        }

    }
}
