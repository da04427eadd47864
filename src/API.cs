/*
 * Holds the server base address and the request path fragments that the reward, spin and
 * subscription coroutines join with their own query strings. It exposes them through a lazily
 * created singleton that survives scene loads. Every path ends in "?", so a full request is ip +
 * path + "key=value&..." parameters.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Response
{
    public int status_code;
    public string msg;
}

[System.Serializable]
public class checkerResponse
{
    public int status_code;
    public string msg;
    public int subscription_spins;
    public string daily_reward;
}

[System.Serializable]
public class SubRewardResponse
{
    public int status_code;
    public string msg;
    public int remaining_spin;
    public string subscription_reward;
    public int quantity;
}

[System.Serializable]
public class DailyRewardResponse
{
    public int status_code;
    public string msg;
    public int remaining_reward;
    public string daily_reward;
    public int quantity;
}

public class API : MonoBehaviour {
	static API _instance;
	public static API instance{
		get{
			// Adding the component runs Awake at once, which sets _instance, so the getter returns
			// the new object within the same call.
			if (_instance == null) {
				GameObject gm = new GameObject ("API");
				gm.AddComponent<API> ();
			}
			return _instance;
		}
	}

    public string ip = "http://203.0.113.10:5858";

    public string requestCodeUrl = "/api/subscription/request_code?", 
        verifyCodeUrl = "/api/subscription/verify_code?",
        subscriptionUrl = "/api/reward/subscription?",
		checkerUrl = "/api/reward/checker?",
		dailyUrl = "/api/reward/daily?",
		addSpinUrl = "/api/reward/add_spin?",
		buyGemUrl = "/api/smartdcb/buy?",
        requestPinUrl= "/api/smartdcb/request_pin?";

    void Awake()
    {
		DontDestroyOnLoad (gameObject);
		_instance = this;

	}
}
