/*
 * Each test builds a fresh server and scene, drives the scene with Scene.Do commands and checks
 * the scene's objects, PlayerPrefs or the captured console, where the server's SMS lines and the
 * game's toasts and logs all land. Tests run one at a time because they share the console,
 * PlayerPrefs and the engine's static object list.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each job through the host's scene, against the stand-in reward server on a free loopback port.
public class JobTests : IDisposable {

	/// <summary>
	/// Gets every console line of the test; the Synchronized wrapper lets the server's thread write
	/// to it too.
	/// </summary>
	readonly StringWriter output = new StringWriter ();
	readonly int port;
	RewardServer server;
	readonly Scene scene;

	public JobTests () {
		// Port 0 lets the system pick a free loopback port; the listener stops at once so the
		// server can bind it.
		TcpListener free = new TcpListener (IPAddress.Loopback, 0);
		free.Start ();
		port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop ();
		Console.SetOut (TextWriter.Synchronized (output));
		// Seed 7 fixes the server's codes and rewards, which the spin test's count of extra spins
		// relies on.
		server = new RewardServer (port, 7);
		// PlayerPrefs is one static dictionary, so an earlier test's msisdn or gems would carry
		// over.
		PlayerPrefs.DeleteAll ();
		scene = new Scene ("http://127.0.0.1:" + port);
	}

	public void Dispose () {
		server.Stop ();
	}

	void SubscribePlayer () {
		scene.Do ("verify 9171234567");
		// Reads the four-digit code from the SMS line the server prints; the number typed without
		// 63 is expected to reach the server as 639171234567.
		scene.Do ("subscribe " + Regex.Match (output.ToString (), @"SMS to 639171234567: (\d{4})").Groups[1].Value);
	}

	[Fact]
	public void SubscribeRequestsACodeAndVerifiesIt () {
		SubscribePlayer ();
		Assert.True (scene.success.GetBool ("success"));
		Assert.Equal ("639171234567", PlayerPrefs.GetString ("msisdn"));
		Assert.False (scene.subscribe.gameObject.activeSelf);
	}

	[Fact]
	public void WrongNumberOrCodeIsToastedAndSavesNoMsisdn () {
		scene.Do ("verify 12345");
		Assert.Contains ("Toast: Invalid mobile number", output.ToString ());
		Assert.False (scene.success.GetBool ("success"));
		scene.Do ("verify 9171234567");
		scene.Do ("subscribe 12345");
		Assert.Contains ("Toast: Invalid code", output.ToString ());
		Assert.Equal ("", PlayerPrefs.GetString ("msisdn"));
		Assert.True (scene.subscribe.gameObject.activeSelf);
	}

	[Fact]
	public void RewardCheckShowsTheSpinsAndOpensTheDailyReward () {
		SubscribePlayer ();
		scene.Do ("wait 5");
		// 3 is what the server grants a number when its code checks.
		Assert.Equal ("3", scene.checker.spin_count_text.text);
		Assert.True (scene.checker.spinBubble.activeSelf);
		Assert.Equal ("spin_glow", scene.checker.SpinButton.sprite.name);
		Assert.True (scene.daily.gameObject.activeSelf);
	}

	[Fact]
	public void RewardCheckAsksNothingWithoutSignInOrMsisdn () {
		scene.Do ("wait 5");
		// No msisdn is saved and userID is null here.
		Assert.Contains ("NO FB AND MSISDN", output.ToString ());
		Assert.Equal ("", scene.checker.spin_count_text.text);
		Assert.False (scene.daily.gameObject.activeSelf);
	}

	[Fact]
	public void SpinShowsTheRewardAndClaimGivesIt () {
		SubscribePlayer ();
		int extraSpins = 0;
		for (int i = 0; i < 3; i++) {
			scene.Do ("spin");
			int reward = scene.wheel.GetInteger ("reward");
			Assert.Equal ("pk_sub_item0" + reward, scene.itemImage.sprite.name);
			// PlayerPrefs key for rewards 1 to 6; reward 6 has none, being an extra spin counted
			// by the server.
			string item = new[] { "", "Gems", "Hand", "ExtraMoves", "Bomb", "Random_color", "" }[reward];
			int before = PlayerPrefs.GetInt (item);
			scene.Do ("claim");
			Assert.False (scene.spinToWin.gameObject.activeSelf);
			if (reward == 6)
				extraSpins++;
			else
				Assert.InRange (PlayerPrefs.GetInt (item) - before, 1, 3);
		}
		Assert.Equal (1, extraSpins); // the seed draws one reward 6 in three spins
		scene.Do ("wait 5");
		// Three of the 3 spins used and one given back by reward 6: 3 - 3 + 1 = 1.
		Assert.Equal ("1", scene.checker.spin_count_text.text);
	}

	[Fact]
	public void SpinWithNoneLeftIsToasted () {
		scene.Do ("spin");
		Assert.Contains ("Toast: No spins left", output.ToString ());
		Assert.Null (scene.itemImage.sprite);
		Assert.True (scene.spinToWin.transform.Find ("SpinButton").gameObject.activeSelf);
		Assert.True (scene.spinToWin.transform.Find ("CloseButton").gameObject.activeSelf);
		Assert.False (scene.spinToWin.transform.Find ("ClaimButton").gameObject.activeSelf);
	}

	[Fact]
	public void DailyRewardOnTheChosenCardOthersDistinctAtHalfAlpha () {
		scene.Do ("daily 1");
		string item = Regex.Match (output.ToString (), @"daily reward is (pk_daily_item0\d)").Groups[1].Value;
		UnityEngine.UI.Image[] icons = scene.daily.rewardIcon;
		Assert.Equal (item, icons[1].sprite.name);
		Assert.Equal (1f, icons[1].color.a);
		Assert.Equal (3, icons.Select (icon => icon.sprite.name).Distinct ().Count ());
		Assert.All (new[] { icons[0], icons[2] }, icon => Assert.Equal (0.5f, icon.color.a));
		scene.Do ("claimdaily");
		// The item's last digit picks the key: pk_daily_item03 gives 3, Lifes, which must be
		// exactly 5 whatever the quantity; the others get 1 to 3.
		int reward = item.Last () - '0';
		string given = new[] { "", "Gems", "Colorful_bomb", "Lifes", "Hand", "Packages", "Stripes", "Bomb", "ExtraMoves", "Random_color" }[reward];
		Assert.InRange (PlayerPrefs.GetInt (given), reward == 3 ? 5 : 1, reward == 3 ? 5 : 3);
		Assert.False (scene.daily.gameObject.activeSelf);
	}

	[Fact]
	public void DailyRewardIsGivenOnceADay () {
		scene.Do ("daily 0");
		scene.Do ("claimdaily");
		scene.Do ("daily 2");
		Assert.False (scene.daily.rewardIcon[2].gameObject.activeSelf);
		Assert.False (scene.daily.claimButton.activeSelf);
		Assert.Contains ("Toast: Daily reward already claimed", output.ToString ());
		Assert.False (scene.daily.blur.activeSelf);
		Assert.All (scene.daily.rewardButtons, button => Assert.True (button.interactable));
	}

	[Fact]
	public void DailyRewardPanelServesDayAfterDay () {
		for (int day = 0; day < 4; day++) {
			server.Stop (); // the next day: a new server has no claim on record
			// Each day's seed differs, so the draws differ too.
			server = new RewardServer (port, day);
			// A hang fails after 30 seconds instead of blocking; day % 3 picks cards 0, 1, 2, 0.
			Assert.True (System.Threading.Tasks.Task.Run (() => scene.Do ("daily " + day % 3)).Wait (TimeSpan.FromSeconds (30)), "the panel froze");
			UnityEngine.UI.Image[] icons = scene.daily.rewardIcon;
			Assert.Equal (1f, icons[day % 3].color.a);
			Assert.Equal (3, icons.Select (icon => icon.sprite.name).Distinct ().Count ());
			scene.Do ("claimdaily");
			Assert.All (scene.daily.rewardButtons, button => Assert.True (button.interactable));
		}
	}

	[Fact]
	public void PromoDrawShowsThePrize () {
		SubscribePlayer ();
		scene.Do ("promo 3");
		string prize = Regex.Match (output.ToString (), "\"Prize_Code\":\"(\\w+)\"").Groups[1].Value;
		Assert.True (scene.promo.promoObj.activeSelf);
		// The server draws 0 to 15: 0 to 8 become pk_daily_item01 to 09, which have sprites, and 9
		// to 15 pk_promo_item01 to 07, shown as text.
		if (prize.StartsWith ("pk_daily_item"))
			Assert.Equal (prize, scene.promo.itemPrizeImg.sprite.name);
		else
			Assert.StartsWith ("Congratulations", scene.promo.promoText.text);
		scene.Do ("closepromo");
		Assert.False (scene.promo.promoObj.activeSelf);
	}

	[Fact]
	public void PromoRefusesWhoDidNotSubscribe () {
		scene.Do ("promo 3");
		Assert.True (scene.promo.promoObj.activeSelf);
		Assert.False (scene.promo.itemPrizeObj.activeSelf);
		// The server's refusal message is shown as given.
		Assert.Equal ("Subscribe to join the promo", scene.promo.promoText.text);
	}

	[Fact]
	public void CloudsFollowTheLatestReachedLevel () {
		scene.Do ("win 1 3");
		scene.Do ("win 2 1");
		// Levels 1 and 2 have stars, so the latest reached level is 3.
		Assert.Equal (3, scene.clouds[1].GetInteger ("level"));
		Assert.Equal (3, scene.clouds[2].GetInteger ("level"));
	}

	[Fact]
	public void FrameRateIsSetTo60 () {
		// Application is static and outlives tests, so it is reset to see that the game's frames
		// set 60.
		Application.targetFrameRate = -1;
		scene.Do ("wait 0.1");
		Assert.Equal (60, Application.targetFrameRate);
	}

	[Fact]
	public void ApiIsCreatedOnFirstUse () {
		// API.instance must be the component on an active object named API.
		Assert.Same (API.instance, GameObject.Find ("API").GetComponent<API> ());
	}
}
