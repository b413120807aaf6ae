// Stand-in of the id.net SDK (not the SDK; no network): sign-in, leaderboard, achievements and the
// logo click events, kept in memory for this run. Login takes the nickname from the IDNET_NICKNAME
// environment variable.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Idnet {
	public static Idnet I = new Idnet();

	public string GameName { get; set; }
	public bool IsLogoClickable = true;
	string appId;
	User current;
	List<(string nickname, long score, long time)> scores = new List<(string, long, long)>();
	Dictionary<string, List<string>> achievements = new Dictionary<string, List<string>>();

	public class User {
		public string Nickname;

		public static User Current { get { return I.current; } }
		public static bool LoggedIn() { return Current != null; }
	}

	public class AchievementUnlocker {
		public string Name, Key;

		public AchievementUnlocker(string name, string key) { Name = name; Key = key; }
	}

	public void Initialize(string appId, bool debug) { this.appId = appId; }

	public void Login(Action<ApiException> callback) {
		string nickname = Environment.GetEnvironmentVariable("IDNET_NICKNAME");
		current = string.IsNullOrEmpty(nickname) ? null : new User { Nickname = nickname };
		if (callback != null) callback(current == null ? new ApiException("Login failed: no user") : null);
	}

	/// <summary>The id.net session: the user who logged in during this run.</summary>
	public void AutoLogin(Action<User, ApiException> callback, object options) {
		callback(current, current == null ? new ApiException("No id.net session") : null);
	}

	public void SubmitHighScore(long score, Action<ApiException> callback) {
		if (current != null) scores.Add((current.Nickname, score, DateTimeOffset.UtcNow.ToUnixTimeSeconds()));
		if (callback != null) callback(current == null ? new ApiException("Not logged in") : null);
	}

	public void Leaderboard(params object[] options) {
		Debug.Log("Leaderboard:");
		int rank = 0;
		foreach (var kept in scores.OrderByDescending(s => s.score)) {
			Highscore entry = new Highscore { Rank = ++rank, Nickname = kept.nickname, Score = kept.score, UpdatedAtDt = Highscore.UnixToDateTime(kept.time) };
			Debug.Log(entry.Rank + ". " + entry.Nickname + " " + entry.Score + " " + entry.UpdatedAtReadable);
		}
	}

	public void UnlockAchievement(AchievementUnlocker achievement) {
		if (current == null) return;
		if (!achievements.ContainsKey(current.Nickname)) achievements[current.Nickname] = new List<string>();
		if (achievements[current.Nickname].Contains(achievement.Name)) return;
		achievements[current.Nickname].Add(achievement.Name);
		Debug.Log("Achievement unlocked: " + achievement.Name);
	}

	public void ListAchievements(Action<ApiException> callback) {
		if (current == null) {
			if (callback != null) callback(new ApiException("Not logged in"));
			return;
		}
		List<string> unlocked;
		achievements.TryGetValue(current.Nickname, out unlocked);
		Debug.Log("Achievements of " + current.Nickname + ": " + string.Join(", ", unlocked ?? new List<string>()));
		if (callback != null) callback(null);
	}

	public void IdnetLogoClick() {
		if (IsLogoClickable) Application.OpenURL("https://www.id.net/");
	}

	/// <summary>The analytics call of the Y8 logo click.</summary>
	public void Y8LogoClicked() { Debug.Log("Y8 logo click event: " + GameName); }
}
