// The scene as the Unity scene would build it, its fields wired as the Inspector would, and the player's taps.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every public field points into the tree the constructor builds; Do changes it through behaviours
/// and frames, and State only reads it.
/// </summary>
public class Scene {

	public readonly RewardChecker checker;
	public readonly Subscribe subscribe;
	public readonly SpinToWin spinToWin;
	public readonly ShowReward showReward;
	public readonly DailyRewards daily;
	public readonly PROMO promo;
	public readonly Animator success, wheel;
	public readonly Animator[] clouds;
	public readonly Image itemImage;
	readonly InputField msisdnField, codeField;
	readonly GameObject[] menus;

	public Scene (string server) {
		// Drops the engine's objects and coroutines from any earlier Scene, except those kept by
		// DontDestroyOnLoad; PlayerPrefs stay, so the tests clear them.
		Engine.Clear ();
		// Set before any behaviour is added, since each AddComponent runs Awake on every active,
		// not yet awoken behaviour.
		API.instance.ip = server;
		// Game is active, so InitScript, LevelManager and LevelsMap each run Awake as added and
		// publish their static instance early.
		GameObject game = new GameObject ("Game");
		game.AddComponent<FPS> ();
		game.AddComponent<LevelManager> ();
		game.AddComponent<InitScript> ();
		game.AddComponent<LevelsMap> ();
		// Cloud0 to Cloud2; State reports the level of clouds[1].
		clouds = Enumerable.Range (0, 3).Select (i => Part<Animator> ("Cloud" + i, null)).ToArray ();
		Part<Clouds> ("Clouds", null).clouds = clouds;

		checker = Part<RewardChecker> ("Map", null);
		checker.refreshRate = 5;
		checker.spin_count_text = Part<Text> ("SpinCount", checker.transform);
		checker.spinBubble = Obj ("SpinBubble", checker.transform, false);
		checker.SpinButton = Part<Image> ("SpinButton", checker.transform);
		checker.spinImg = checker.SpinButton.sprite = Blank ("spin");
		checker.spinGlowImg = Blank ("spin_glow");

		Transform canvas = Obj ("CanvasGlobal", null).transform;
		// Only Subscribe starts open; the other menus wait for Do to activate them before their
		// Awake runs.
		subscribe = Menu<Subscribe> ("Subscribe", canvas, true);
		msisdnField = Part<InputField> ("Msisdn", subscribe.transform);
		codeField = Part<InputField> ("Code", subscribe.transform);
		success = Part<Animator> ("Success", subscribe.transform);
		// AnimationManager is already on the menu, because Menu adds it before the menu's own
		// behaviour.
		Wire (subscribe, "msisdn", msisdnField, "code", codeField, "success", success, "animManager", subscribe.GetComponent<AnimationManager> ());

		spinToWin = Menu<SpinToWin> ("SpinToWin", canvas, false);
		Transform spinMenu = spinToWin.transform;
		// ShowReward shares the SpinToWin object, so it is active exactly when that menu is.
		showReward = spinToWin.gameObject.AddComponent<ShowReward> ();
		wheel = Part<Animator> ("Wheel", spinMenu);
		GameObject claimButton = Obj ("ClaimButton", spinMenu, false), rewardView = Obj ("RewardView", spinMenu, false),
			claimCloseButton = Obj ("ClaimCloseButton", spinMenu, false);
		claimButton.AddComponent<Button> ();
		itemImage = Part<Image> ("Item", rewardView.transform);
		Wire (spinToWin, "spinItWinIt", wheel, "spinButton", Obj ("SpinButton", spinMenu), "claimButton", claimButton, "rewardView", rewardView,
			"closeButton", Obj ("CloseButton", spinMenu), "claimCloseButton", claimCloseButton,
			"animManager", spinToWin.GetComponent<AnimationManager> (), "checker", checker);
		Wire (showReward, "claimButton", claimButton, "rewardView", rewardView, "claimCloseButton", claimCloseButton, "spinToWinScript", spinToWin,
			"items_img", new[] { Blank ("blank") }.Concat (Blanks ("pk_sub_item", 6)).ToArray (), "item_img", itemImage);

		daily = Menu<DailyRewards> ("Daily", canvas, false);
		GameObject[] cards = Enumerable.Range (0, 3).Select (i => Obj ("Card" + i, daily.transform)).ToArray ();
		daily.rewardButtons = cards.Select (card => card.AddComponent<Button> ()).ToArray ();
		daily.rewardAnim = cards.Select (card => card.AddComponent<Animator> ()).ToArray ();
		daily.rewardIcon = cards.Select (card => Part<Image> ("Icon", card.transform, false)).ToArray ();
		daily.unflipIcon = daily.rewardIcon.Select (icon => icon.gameObject).ToArray ();
		daily.rewardIconList = Blanks ("pk_daily_item", 9);
		daily.textText = Obj ("Text", daily.transform);
		daily.claimButton = Obj ("ClaimButton", daily.transform, false);
		daily.claimText = Obj ("ClaimText", daily.transform, false);
		daily.blur = Obj ("Blur", daily.transform, false);

		promo = Part<PROMO> ("Promo", canvas);
		// Keeps the default promoAPi's path from "/api/" on, behind the given server; with no
		// "/api/", IndexOf gives -1 and Substring throws.
		promo.promoAPi = server + promo.promoAPi.Substring (promo.promoAPi.IndexOf ("/api/"));
		promo.promoObj = Obj ("PromoWindow", canvas, false);
		promo.promoText = Part<Text> ("PromoText", promo.promoObj.transform);
		promo.promoTextObj = promo.promoText.gameObject;
		promo.itemPrizeObj = Obj ("ItemPrize", promo.promoObj.transform, false);
		promo.itemPrizeText = Part<Text> ("ItemPrizeText", promo.itemPrizeObj.transform);
		promo.itemPrizeImg = Part<Image> ("ItemPrizeImage", promo.itemPrizeObj.transform);
		promo.prizeSprites = Blanks ("pk_daily_item", 9);

		menus = new[] { subscribe.gameObject, spinToWin.gameObject, daily.gameObject, promo.promoObj };
	}

	static GameObject Obj (string name, Transform parent, bool active = true) {
		GameObject gameObject = new GameObject (name);
		gameObject.transform.SetParent (parent);
		gameObject.SetActive (active);
		return gameObject;
	}

	static T Part<T> (string name, Transform parent, bool active = true) where T : Component, new() {
		return Obj (name, parent, active).AddComponent<T> ();
	}

	// A menu that sits on its AnimationManager; an inactive one wakes when it is first opened.
	static T Menu<T> (string name, Transform canvas, bool open) where T : MonoBehaviour, new() {
		GameObject menu = Obj (name, canvas, open);
		menu.AddComponent<AnimationManager> ();
		return menu.AddComponent<T> ();
	}

	// Blank placeholder sprites, named after their items.
	static Sprite Blank (string name) {
		return new Sprite { name = name };
	}

	static Sprite[] Blanks (string prefix, int count) {
		// D2 pads to two digits: Blanks("pk_daily_item", 9) gives pk_daily_item01 to 09 at indexes
		// 0 to 8.
		return Enumerable.Range (1, count).Select (i => Blank (prefix + i.ToString ("D2"))).ToArray ();
	}

	// Private [SerializeField] fields, by name and value in pairs, as Unity's scene loading fills them.
	static void Wire (object target, params object[] pairs) {
		// Steps two at a time; an unknown field name makes GetField return null, so SetValue
		// throws.
		for (int i = 0; i < pairs.Length; i += 2)
			target.GetType ().GetField ((string)pairs[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue (target, pairs[i + 1]);
	}

	// Runs frames for that long in game time, or until no coroutine is left.
	static void Run (float seconds, bool untilIdle) {
		// Frame sets Time.deltaTime before the loop adds it, so 10 seconds is 300 frames at the
		// default 30 per second, 600 at 60; untilIdle stops after the first frame leaving no
		// coroutine waiting.
		for (float time = 0; time < seconds; time += Time.deltaTime)
			if (!Engine.Frame () && untilIdle)
				return;
	}

	public void Do (string command) {
		// Extra spaces are dropped; a blank line has no words and gets the help text.
		string[] words = command.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		string argument = words.Length > 1 ? words[1] : "";
		switch (words.Length > 0 ? words[0] : "") {
		case "verify":
			subscribe.gameObject.SetActive (true);
			msisdnField.text = argument;
			subscribe.VerifyButton ();
			break;
		case "subscribe":
			subscribe.gameObject.SetActive (true);
			codeField.text = argument;
			subscribe.SubscribeButton ();
			break;
		case "spin":
			spinToWin.gameObject.SetActive (true);
			// Reset first, so the check below sees only what this spin set.
			wheel.SetInteger ("spin", 0);
			spinToWin.Spin ();
			Run (10, true);
			if (wheel.GetInteger ("spin") > 0) // the spin animation's end
				showReward.showReward ();
			break;
		case "claim":
			spinToWin.Claim ();
			break;
		case "daily":
			daily.gameObject.SetActive (true);
			daily.SelectDailyReward (int.Parse (argument));
			break;
		case "claimdaily":
			daily.Claim ();
			break;
		case "promo":
			promo.StartCoroutine (promo.DrawPrize (FacebookManager.userID, PlayerPrefs.GetString ("msisdn"), argument));
			break;
		case "closepromo":
			promo.closePromoUI ();
			break;
		case "win":
			LevelsMap._instance.SaveLevelStarsCount (int.Parse (argument), int.Parse (words[2]));
			break;
		case "wait":
			// Runs every frame of that time even with nothing pending, so Update keeps being
			// called; the usual Run follows.
			Run (float.Parse (argument), false);
			break;
		default:
			Console.WriteLine ("commands: verify <number>, subscribe <code>, spin, claim, daily <card>, claimdaily, promo <level>, closepromo, win <level> <stars>, wait <seconds>, quit");
			// Returns before the final Run, so an unknown command advances no frames.
			return;
		}
		// Lets coroutines the command started finish, for at most 10 game seconds.
		Run (10, true);
	}

	public string State () {
		// Every BoostType but None, with its count read under the enum name, the key
		// InitScript.BuyBoost writes.
		string boosts = string.Join (" ", Enum.GetValues<BoostType> ().Where (b => b != BoostType.None).Select (b => b + " " + PlayerPrefs.GetInt (b.ToString ())));
		// "-" while the promo window is closed; otherwise the prize sprite's name when the item
		// panel shows, else the promo text.
		string prize = !promo.promoObj.activeSelf ? "-" : promo.itemPrizeObj.activeSelf ? promo.itemPrizeImg.sprite.name : promo.promoText.text;
		// "?" for a hidden icon; an alpha below 1, such as the 0.5 on unchosen cards, adds
		// "(half)".
		string cards = string.Join (" ", daily.rewardIcon.Select (icon => !icon.gameObject.activeSelf ? "?" : icon.sprite.name + (icon.color.a < 1 ? "(half)" : "")));
		return "open: " + string.Join (",", menus.Where (m => m.activeSelf).Select (m => m.name))
			+ " | success " + success.GetBool ("success") + " | gems " + PlayerPrefs.GetInt ("Gems") + " lives " + PlayerPrefs.GetInt ("Lifes")
			+ " | " + boosts + " | spins " + checker.spin_count_text.text + " bubble " + checker.spinBubble.activeSelf
			+ " | promo: " + prize + " | clouds " + clouds[1].GetInteger ("level") + " | wheel reward " + wheel.GetInteger ("reward") + " item " + itemImage.sprite?.name
			+ " | daily: " + cards;
	}
}
