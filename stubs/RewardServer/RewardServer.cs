// Stand-in for the game's reward server (not the real one): an HttpListener on 127.0.0.1 that keeps its players in
// memory and answers the game's requests by the rules its callers in src/ imply; it prints the SMS it would send.
// Usage: RewardServer [port, 5858] [seed]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

public class RewardServer {

	readonly HttpListener listener = new HttpListener ();
	readonly Random random;
	readonly Dictionary<string, string> codes = new Dictionary<string, string> ();
	readonly Dictionary<string, int> spins = new Dictionary<string, int> ();
	readonly Dictionary<string, DateTime> dailyClaimed = new Dictionary<string, DateTime> ();

	public static void Main (string[] args) {
		int port = args.Length > 0 ? int.Parse (args[0]) : 5858;
		new RewardServer (port, args.Length > 1 ? int.Parse (args[1]) : null);
		Console.WriteLine ("Reward server on http://127.0.0.1:" + port);
		Thread.Sleep (Timeout.Infinite);
	}

	public RewardServer (int port, int? seed) {
		random = seed.HasValue ? new Random (seed.Value) : new Random ();
		listener.Prefixes.Add ("http://127.0.0.1:" + port + "/");
		listener.Start ();
		Task.Run (Serve);
	}

	public void Stop () {
		listener.Close ();
	}

	void Serve () {
		while (true) {
			HttpListenerContext context;
			try {
				context = listener.GetContext ();
			} catch (Exception) {
				return; // stopped
			}
			byte[] body = Encoding.UTF8.GetBytes (JsonSerializer.Serialize (Answer (context.Request.Url.AbsolutePath, context.Request.QueryString)));
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write (body);
			context.Response.Close ();
		}
	}

	object Answer (string path, NameValueCollection query) {
		string msisdn = query["msisdn"] ?? "", fbId = query["fb_id"] ?? "";
		bool subscribed = spins.TryGetValue (msisdn, out int left);
		bool claimedToday = dailyClaimed.TryGetValue (fbId, out DateTime day) && day == DateTime.Today;
		switch (path) {
		case "/api/subscription/request_code":
			if (!Regex.IsMatch (msisdn, @"^63\d{10}$"))
				return Refuse ("Invalid mobile number");
			codes[msisdn] = random.Next (10000).ToString ("D4");
			Console.WriteLine ("SMS to " + msisdn + ": " + codes[msisdn]);
			return new { status_code = 200, msg = "Code sent" };
		case "/api/subscription/verify_code":
			if (!codes.TryGetValue (msisdn, out string code) || code != query["code"])
				return Refuse ("Invalid code");
			spins.TryAdd (msisdn, 3);
			return new { status_code = 200, msg = "Subscribed" };
		case "/api/reward/checker":
			return new { status_code = 200, msg = "OK", subscription_spins = left, daily_reward = claimedToday ? "FALSE" : "TRUE" };
		case "/api/reward/subscription":
			if (left <= 0)
				return Refuse ("No spins left");
			spins[msisdn] = --left;
			return new { status_code = 200, msg = "OK", remaining_spin = left, subscription_reward = "pk_sub_item0" + random.Next (1, 7), quantity = random.Next (1, 4) };
		case "/api/reward/daily":
			if (claimedToday)
				return Refuse ("Daily reward already claimed");
			dailyClaimed[fbId] = DateTime.Today;
			return new { status_code = 200, msg = "OK", remaining_reward = 0, daily_reward = "pk_daily_item0" + random.Next (1, 10), quantity = random.Next (1, 4) };
		case "/api/reward/add_spin":
			if (!subscribed)
				return Refuse ("Not subscribed");
			spins[msisdn] = left + 1;
			return new { status_code = 200, msg = "Spin added" };
		case "/api/promo/check_prize.aspx":
			if (!subscribed)
				return Refuse ("Subscribe to join the promo");
			int prize = random.Next (16);
			string prizeCode = prize < 9 ? "pk_daily_item0" + (prize + 1) : "pk_promo_item0" + (prize - 8);
			return new { status_code = 200, msg = "OK", Prize_Code = prizeCode, Prize_Description = prizeCode };
		}
		return Refuse ("Not found");
	}

	static object Refuse (string msg) {
		return new { status_code = 400, msg };
	}
}
