/*
 * Subscribes a phone number in two steps. VerifyButton asks the server to issue a code;
 * SubscribeButton then sends the number with the entered code and, on success, stores the number
 * in PlayerPrefs as "msisdn" for the reward checker and spin wheel. Both buttons prefix "63" to
 * the typed digits, so "123" is sent as "63123".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Subscribe : MonoBehaviour {
	
	[SerializeField] private InputField msisdn, code;
	[SerializeField] private Animator success;
	[SerializeField] private AnimationManager animManager;

	private string platform;

	void Awake(){
		// Only Android is told apart here; every other platform, iOS included, reports
		// DEVELOPMENT.
		if (Application.platform == RuntimePlatform.Android) {
			platform = "ANDROID";
		} else {
			platform = "DEVELOPMENT";
		}												
	}

	public void VerifyButton(){
		StartCoroutine (Verify("63"+msisdn.text));
	}

	IEnumerator Verify(string msisdn){

		string para = "msisdn=" + msisdn + "&src=" + platform;

		WWW result = new WWW (API.instance.ip + API.instance.requestCodeUrl + para);

		yield return result;

		if (result.error != null) {
			// A transport error restarts the request immediately with the same arguments.
			StartCoroutine (Verify (msisdn));	
		}else {

			Response res = JsonUtility.FromJson<Response> (result.text);

			if (res.status_code == 200) {
				success.SetTrigger ("success");			
			} else {
				AndroidNativeFunctions.ShowToast (res.msg, true);
			}

		}

	}

	public void SubscribeButton(){
		StartCoroutine (SubscribePK("63"+msisdn.text, code.text));
	}

	IEnumerator SubscribePK(string msisdn, string code){

		string para = "msisdn=" + msisdn + "&code=" + code;

		WWW result = new WWW (API.instance.ip + API.instance.verifyCodeUrl + para);

		yield return result;

		if (result.error != null) {
			StartCoroutine (SubscribePK (msisdn, code));	
		} else {

			Response res = JsonUtility.FromJson<Response> (result.text);

			if (res.status_code == 200) {
				PlayerPrefs.SetString("msisdn", msisdn);
				animManager.CloseMenu ();
			} else {
				AndroidNativeFunctions.ShowToast (res.msg, true);
			}

		}

	}
}
