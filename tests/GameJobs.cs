/*
 * Plays the game through the host's text commands (click, press, hold, release, scroll, hover,
 * send a message to a named object, and frames to advance time) and checks levels, ammo, health,
 * weapons, missions, scores and death and pause screens. Every test starts a new host with Start
 * or StartIn, and each frame is 0.05 s of game time while timeScale is 1. The shared sequences
 * Die, WeaponCheat and Win chain those commands, so a test can reach a state such as a dead
 * player, all four weapons or a won scene before it checks what the host printed or what it holds.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class GameJobs : Play {
	/// <summary>
	/// Cheats act only while C is held, and one H takes health from 100 to 25, as
	/// CheatsWorkOnlyWhileCIsHeld shows; a second H and one frame bring the death screen, whose
	/// TryAgainText, Submit and FinishText the tests use next.
	/// </summary>
	static readonly string[] Die = { "hold C", "press H", "press H", "release C", "frames 1" };
	/// <summary>
	/// Opens every weapon in the order Rifle, Pistol, Shotgun, Launcher and leaves the Rifle in
	/// hand.
	/// </summary>
	static readonly string[] WeaponCheat = { "hold C", "press W", "release C" };

	/// <summary>Plays a campaign scene to its win: survive, the first boss, 65 kills, the second boss.</summary>
	static readonly string[] Win = GodMode.Concat(new[] { "frames 1200", "send MonsterSpider(Clone) TakeDamage 500", "frames 1" })
		.Concat(Kill(1, 65)).Concat(new[] { "frames 1", "send QueenSpider(Clone) TakeDamage 1000", "frames 1" }).ToArray();

	/// <summary>
	/// Clicks the scene's menu button and runs one frame, because Application.LoadLevel only loads
	/// once the current frame has ended.
	/// </summary>
	string StartIn(string scene) {
		Start();
		return Run("click " + scene, "frames 1");
	}

	/// <summary>
	/// The 4 frames (0.2 s) between presses let each press come after the cooldown; presses within
	/// the same frame fire only once.
	/// </summary>
	static string[] Fire(int shots) { return Repeat(shots, "press Mouse0", "frames 4"); }

	/// <summary>
	/// Finds the object by name, which the weapon tests use to tell which weapon is shown.
	/// </summary>
	static bool Active(string name) { return GameObject.Find(name) != null; }

	[Fact]
	public void ScenesLoadByNameAndIndexWithTimeScaleBackToOne() {
		// The Survival button loads level 4, the pause menu's Menu button loads level 0 and sets
		// timeScale back to 1 after the pause left it at 0, and TryAgain reloads Campaign as level
		// 1 with health back at 100.
		StartIn("Survival");
		Assert.Equal(4, Application.loadedLevel);
		Run("press P", "click Menu", "frames 1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
		Run("click Campaign", "frames 1");
		Run(Die);
		Run("click TryAgainText", "frames 1");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(100, Player.Health);
		// Each win followed by Next loads the next campaign level, 2 and then 3, and after the
		// last one it goes back to the menu at 0.
		foreach (int level in new[] { 2, 3, 0 }) {
			Run(Win);
			Run("click Next", "frames 1");
			Assert.Equal(level, Application.loadedLevel);
		}
	}

	[Fact]
	public void AShotDamagesTheEnemyAndRKeyReloads() {
		StartIn("Campaign");
		// A shot takes the Rifle's magazine from 30 to 29 and leaves the 240 in reserve untouched;
		// R and 25 frames (1.25 s) refill it from the reserve, giving 30/239.
		Assert.Contains("AmmoText: Ammo: 29/240", Run("press Mouse0"));
		Assert.Equal(50, Find<object_enemy>("Enemy1").Health);
		// The blood effect is placed two levels below the enemy that was hit.
		Assert.Equal("Enemy1", GameObject.Find("BloodEffect(Clone)").transform.parent.parent.gameObject.name);
		Assert.True(Find<ParticleSystem>("Effect").isPlaying);
		Assert.Contains("AmmoText: Ammo: 30/239", Run("press R", "frames 25"));
	}

	[Fact]
	public void TheHitEffectFollowsWhatWasHit() {
		StartIn("Campaign");
		Run(GodMode);
		Run(Kill(1, 100));
		Run("frames 11", "press Mouse0");
		Assert.True(Active("SparkEffect(Clone)"));
		// With the Crate gone, the next shot hits something that leaves dust instead of sparks.
		GameObject.Find("Crate").SetActive(false);
		Run("frames 3", "press Mouse0");
		Assert.True(Active("DustEffect(Clone)"));
		Run(WeaponCheat);
		// scroll -1 wraps from the Rifle to the Launcher, and the 10 frames let the switch finish
		// before the shot.
		Run("scroll -1", "frames 10", "press Mouse0");
		Assert.True(Active("BloodEffect(Clone)"));
	}

	[Fact]
	public void ReloadKeepsEveryRoundAndAnEmptyGunClicks() {
		StartIn("Campaign");
		Run(GodMode);
		Run(WeaponCheat);
		// From the Rifle, scroll 1 selects the Pistol, whose magazine holds 12 with 24 in reserve.
		Run("scroll 1", "frames 10");
		Run(Fire(12));
		// Twelve shots empty the magazine, which reloads by itself with no R: 24 in reserve
		// becomes 12/12.
		Assert.Contains("AmmoText: Ammo: 12/12", Run("frames 25"));
		Run(Fire(6));
		// Six shots leave 6/12 and R moves 6 rounds, giving 12/6; eight more leave 4/6 and R moves
		// the last 6, giving 10/0.
		Assert.Contains("AmmoText: Ammo: 12/6", Run("press R", "frames 25"));
		Run(Fire(8));
		Assert.Contains("AmmoText: Ammo: 10/0", Run("press R", "frames 25"));
		Run(Fire(10));
		Run("press Mouse0");
		// After 10 more shots the gun holds 0/0, so a press plays the clip named empty.
		Assert.Equal("empty", Find<AudioSource>("Pistol").clip.name);
	}

	[Fact]
	public void AutomaticWeaponsFireWhileHeldOthersOncePerPressAfterTheCooldown() {
		StartIn("Campaign");
		// Held for 10 frames, the Rifle fires 5 times, one shot every 2 frames (0.1 s), taking 30
		// down to 25.
		Assert.Contains("AmmoText: Ammo: 25/240", Run("hold Mouse0", "frames 10", "release Mouse0"));
		Run(WeaponCheat);
		Run("scroll 1", "frames 10");
		// The Pistol fires once per press even while held (12 to 11), and three presses in one
		// frame also give a single shot.
		Assert.Contains("AmmoText: Ammo: 11/24", Run("hold Mouse0", "frames 10", "release Mouse0"));
		Assert.Contains("AmmoText: Ammo: 10/24", Run("press Mouse0", "press Mouse0", "press Mouse0"));
	}

	[Fact]
	public void ScrollSwitchesAndWrapsAndTakeWeaponAddsAmmoOrTheWeapon() {
		StartIn("Campaign");
		Run(WeaponCheat);
		// Order is Rifle, Pistol, Shotgun, Launcher; a second scroll with no frames after a switch
		// is ignored, so the Pistol stays.
		Run("scroll 1");
		Assert.True(Active("Pistol") && !Active("Rifle"));
		Run("scroll 1");
		Assert.True(Active("Pistol"));
		Run("frames 10", "scroll -1", "frames 10", "scroll -1");
		// From the Pistol, -1 gives the Rifle and another -1 wraps to the Launcher, with 10 frames
		// between switches.
		Assert.True(Active("Launcher") && !Active("Rifle"));
		Run("frames 10", "scroll 1");
		Assert.True(Active("Rifle") && !Active("Launcher"));
		// SelectWeapon counts as a switch, so the scroll in the same frame is ignored and the
		// Shotgun stays.
		Run("send Player SelectWeapon Shotgun", "scroll 1");
		Assert.True(Active("Shotgun"));
		Run("frames 10", "scroll 1");
		Assert.True(Active("Launcher") && !Active("Shotgun"));

		StartIn("Survival");
		Run("press Mouse0", "press R", "frames 25");
		// After one shot and a reload (30/239), taking a Rifle that is already owned brings the
		// reserve back to 240.
		Assert.Contains("AmmoText: Ammo: 30/240", Run("send Player TakeWeapon Rifle", "frames 1"));
		Run("send Player TakeWeapon Shotgun");
		// Survival starts with the Rifle alone; taking the Shotgun adds it after it but keeps the
		// Rifle in hand, and taking it again changes neither.
		Assert.Equal(new[] { "Rifle", "Shotgun" }, Player.OpenedWeapons.Select(w => w.name));
		Run("send Player TakeWeapon Shotgun");
		Assert.True(Active("Rifle") && !Active("Shotgun"));
	}

	[Fact]
	public void HealthMessagesTheBarAndTheHeartAndNoneWhilePaused() {
		StartIn("Campaign");
		Run("send Player TakeDamage 80", "frames 1");
		Assert.Equal(20, Player.Health);
		// The bar fills to health / 100, so 20 health gives 0.2, and the heartbeat sound plays at
		// 20 and stops at 70.
		Assert.Equal(0.2f, Player._healthImage.fillAmount, 3);
		Assert.True(Find<AudioSource>("SoundHeart").isPlaying);
		Run("send Player AddHealth 50", "frames 1");
		Assert.Equal(70, Player.Health);
		Assert.False(Find<AudioSource>("SoundHeart").isPlaying);
		// Once paused, TakeDamage and AddHealth are both ignored, so health stays at 70.
		Run("press P", "send Player TakeDamage 30", "send Player AddHealth 30");
		Assert.Equal(70, Player.Health);
	}

	[Fact]
	public void EnemiesChaseAndHitThePlayerAndShotsKillThem() {
		StartIn("Survival");
		// After 150 frames (7.5 s) the first enemy has reached the player and hit once, taking 5
		// health.
		Run("frames 150");
		Assert.Equal(95, Player.Health);
		// Two shots kill the enemy, which scores 10 and adds 1 to the ZombiesKilled count in
		// PlayerPrefs.
		Assert.Contains("ScoreText: Score: 10", Run("press Mouse0", "frames 1", "press Mouse0", "frames 1"));
		Assert.Equal(1, PlayerPrefs.GetInt("ZombiesKilled"));
		Run("frames 10");
		// The killed enemy is gone 10 frames later.
		Assert.False(Active("Enemy1"));
	}

	[Fact]
	public void CampaignMissionsGoInOrderToTheWin() {
		// A nickname in IDNET_NICKNAME lets the login button sign in, and achievements are only
		// printed for a signed-in user.
		Environment.SetEnvironmentVariable("IDNET_NICKNAME", "ann");
		Start();
		Run("click LoginButton");
		Assert.Contains("ScoreText: Survive for 59 seconds", Run("click Campaign", "frames 1"));
		Run(GodMode);
		// 1200 frames are 60 s, enough for the survive-59-seconds mission; each later mission
		// shows up 45 frames after the one before is complete.
		string printed = Run("frames 1200");
		Assert.Contains("ScoreText: Mission Complete", printed);
		Assert.Contains("Achievement unlocked: Survivor", printed);
		Assert.Contains("ScoreText: Kill Monster Spider", Run("frames 45"));
		printed = Run("send MonsterSpider(Clone) TakeDamage 500", "frames 45");
		Assert.Contains("Achievement unlocked: Champion", printed);
		Assert.Contains("ScoreText: Kill 65 enemies / 0/65", printed);
		// The counter counts kills of Enemy1 to Enemy64 and is shown on the next frame.
		Run(Kill(1, 64));
		Assert.Contains("ScoreText: Kill 65 enemies / 64/65", Run("frames 1"));
		Run(Kill(65, 65));
		printed = Run("frames 45");
		Assert.Contains("Achievement unlocked: Killer", printed);
		Assert.Contains("ScoreText: Kill Queen Spider", printed);
		printed = Run("send QueenSpider(Clone) TakeDamage 1000", "frames 20");
		Assert.Contains("CongratsText: Congratulations!", printed);
		Assert.True(Player.win);
		Assert.True(Find<Button>("QuitWinText").interactable);
		// Winning makes the quit button clickable and fades the congratulations text in to full
		// alpha within 20 frames.
		Assert.Equal(1f, Find<Text>("CongratsText").color.a, 3);
	}

	[Fact]
	public void SurvivalScoresAndSubmitsOnDeath() {
		Environment.SetEnvironmentVariable("IDNET_NICKNAME", "ann");
		Start();
		Run("click LoginButton", "click Survival", "frames 1");
		// Each kill scores 10, so 20 kills give 200 and unlock Dangerous.
		Run(Kill(1, 20));
		string printed = Run("frames 1");
		Assert.Contains("ScoreText: Score: 200", printed);
		Assert.Contains("Achievement unlocked: Dangerous", printed);
		Assert.Contains("FinishText: You died! /  / Your Score: 200", Run(Die));
		Assert.True(Find<Button>("Leaderboard").interactable && Find<Button>("Submit").interactable);
		Assert.Contains("1. ann 200 ", Run("click Submit"));
	}

	[Fact]
	public void LeaderboardListsSubmittedScoresBestFirst() {
		Environment.SetEnvironmentVariable("IDNET_NICKNAME", "ann");
		Start();
		Run("click LoginButton", "click Survival", "frames 1", "send Enemy1 TakeDamage 100");
		Run(Die);
		// The first run scores 10 and the second, after TryAgain, scores 30 from three kills; the
		// board lists 30 above 10 with today's date and keeps both after going back to the menu.
		Run("click Submit", "click TryAgainText", "frames 1");
		Run(Kill(1, 3));
		Run(Die);
		Run("click Submit");
		string today = Highscore.UnixToDateTime(DateTimeOffset.UtcNow.ToUnixTimeSeconds()).ToShortDateString();
		string board = "Leaderboard:" + Environment.NewLine + "1. ann 30 " + today + Environment.NewLine + "2. ann 10 " + today;
		Assert.Contains(board, Run("click Leaderboard"));
		Run("click QuitText", "frames 1");
		Assert.Contains(board, Run("click Leaderboard"));
	}

	[Fact]
	public void PauseSwapsCanvasesBlursFreesTheCursorAndStopsTime() {
		StartIn("Campaign");
		Run("press P");
		// Pausing swaps the game canvas for the menu canvas, blurs the camera, frees and shows the
		// cursor and sets timeScale to 0, and Resume undoes all of these.
		Assert.True(!Find<Canvas>("GUI").enabled && Find<Canvas>("MENUCanvas").enabled);
		Assert.True(Find<BlurOptimized>("FirstPersonCharacter").enabled);
		Assert.True(Cursor.lockState == CursorLockMode.None && Cursor.visible);
		Assert.Equal(0, Time.timeScale);
		Run("click Resume");
		Assert.True(Find<Canvas>("GUI").enabled && !Find<Canvas>("MENUCanvas").enabled);
		Assert.False(Find<BlurOptimized>("FirstPersonCharacter").enabled);
		Assert.True(Cursor.lockState == CursorLockMode.Locked && !Cursor.visible);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void DeathShowsItsScreenAndStopsTheSounds() {
		StartIn("Campaign");
		// Music is turned on in the pause menu, and 80 damage starts the heartbeat, so both sounds
		// are playing before the 30 damage that kills the player.
		Run("press P", "click music", "click Resume", "send Player TakeDamage 80", "frames 1");
		Assert.True(Find<AudioSource>("Music").isPlaying && Find<AudioSource>("SoundHeart").isPlaying);
		Assert.Contains("FinishText: You died! / You have completed / 0 missions", Run("send Player TakeDamage 30", "frames 10"));
		// The death screen fades to half alpha and the camera moves back 1 and tilts to -10 within
		// 10 frames, and the weapon is put away.
		Assert.Equal(0.5f, Find<Image>("DeathScreen").color.a, 3);
		Transform camera = GameObject.Find("FirstPersonCharacter").transform;
		Assert.Equal(-1f, camera.localPosition.z, 3);
		Assert.Equal(-10f, camera.localEulerAngles.x, 3);
		Assert.True(Find<Button>("TryAgainText").interactable && Find<Button>("QuitText").interactable);
		Assert.True(Active("Y8Logo") && !Active("Rifle"));
		Assert.False(Find<AudioSource>("Music").isPlaying || Find<AudioSource>("SoundHeart").isPlaying);
	}

	[Fact]
	public void CheatsWorkOnlyWhileCIsHeld() {
		StartIn("Campaign");
		Run("press H");
		Assert.Equal(100, Player.Health);
		Run("hold C", "press H");
		Assert.Equal(25, Player.Health);
		Run("press G");
		Assert.Equal(999999, Player.Health);
		Run("press W");
		Assert.Equal(new[] { "Rifle", "Pistol", "Shotgun", "Launcher" }, Player.OpenedWeapons.Select(w => w.name));
	}

	[Fact]
	public void EachBossSpawnsOnceAtTheSpawner() {
		StartIn("Campaign");
		Run(GodMode);
		Run("frames 1198");
		GameObject[] bosses = Engine.Active().Where(o => o.name == "MonsterSpider(Clone)").ToArray();
		Assert.Single(bosses);
		Assert.Equal(new Vector3(0, 0, 40), bosses[0].transform.position);
		Run("frames 20");
		Assert.Single(Engine.Active(), o => o.name == "MonsterSpider(Clone)");
	}
}
