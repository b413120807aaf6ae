/*
 * Drives the main menu through the host: login through the IDNET_NICKNAME variable, achievements,
 * quality, fullscreen, sound and music switches, logo hover and links, and the branding that reads
 * its domain from the page URL. Each test starts a new host, and the Play base clears the
 * nickname, so every test begins logged out until it sets one. BackToMenu returns from a running
 * scene to the menu, where some tests check that settings and login carry across scenes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuJobs : Play {
	/// <summary>
	/// The pause menu's Menu button loads level 0, which only happens after one frame.
	/// </summary>
	static readonly string[] BackToMenu = { "press P", "click Menu", "frames 1" };

	[Fact]
	public void MenuStartTriesAutoLoginAndGreetsALoggedInUser() {
		string printed = Start();
		// With no nickname set, auto login fails at start and the label shows fullscreen off; the
		// label's spelling is the program's own.
		Assert.Contains("Error: Autologin failed,probably user not logged-in to https://www.id.net", printed);
		Assert.Contains("Fullscreen: fulscreen: off", printed);
		Environment.SetEnvironmentVariable("IDNET_NICKNAME", "ann");
		Run("click LoginButton", "click Campaign", "frames 1");
		// Coming back to the menu tries auto login again, and now it succeeds with the nickname.
		printed = Run(BackToMenu);
		Assert.Contains("Auto login success. Nickname ann", printed);
		Assert.Contains("LoginButton: Welcome, ann!", printed);
		Assert.False(Find<Button>("LoginButton").interactable);
	}

	[Fact]
	public void LoginGreetsTheUserAndWithoutOneTheButtonStays() {
		Start();
		// Without a nickname, the click greets no one and the button stays clickable.
		Assert.DoesNotContain("Welcome", Run("click LoginButton"));
		Assert.True(Find<Button>("LoginButton").interactable);
		Environment.SetEnvironmentVariable("IDNET_NICKNAME", "ann");
		Assert.Contains("LoginButton: Welcome, ann!", Run("click LoginButton"));
		Assert.False(Find<Button>("LoginButton").interactable);
	}

	[Fact]
	public void AchievementsListsTheUsersUnlockedOnes() {
		Environment.SetEnvironmentVariable("IDNET_NICKNAME", "ann");
		Start();
		Run("click LoginButton");
		Assert.Contains("Achievements of ann: " + Environment.NewLine, Run("click Achievements"));
		Run("click Survival", "frames 1");
		Run(Kill(1, 20));
		Run("frames 1");
		Run(BackToMenu);
		// The list is empty at first and shows Dangerous after 20 kills in Survival.
		Assert.Contains("Achievements of ann: Dangerous", Run("click Achievements"));
	}

	[Fact]
	public void QualityStepsOneLevelClampedAtBothEnds() {
		Start();
		// Quality starts at 3, so three steps up would reach 6 but stop at 5.
		Run(Repeat(3, "click QualityUp"));
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		Run("click Campaign", "frames 1", "press P");
		// The pause menu has the same buttons; six steps down from 5 stop at 0, and one step up
		// gives 1.
		Run(Repeat(6, "click QualityDown"));
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Run("click QualityUp");
		Assert.Equal(1, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void FullscreenLabelMatchesTheModeBeforeAndAfterToggling() {
		Assert.Contains("Fullscreen: fulscreen: off", Start());
		Assert.Contains("Fullscreen: fulscreen: on", Run("click Fullscreen"));
		Assert.True(Screen.fullScreen);
		Run("click Campaign", "frames 1");
		// The mode carries across scenes, so the label still reads on after going back to the
		// menu.
		Assert.Contains("Fullscreen: fulscreen: on", Run(BackToMenu));
		Assert.Contains("Fullscreen: fulscreen: off", Run("click Fullscreen"));
		Assert.False(Screen.fullScreen);
	}

	[Fact]
	public void SoundAndMusicSwitchesAndTheirLabels() {
		string printed = Start();
		// Sound starts on and music off; turning sound off sets the listener volume to 0, and
		// turning music off stores 0 under Music in PlayerPrefs.
		Assert.Contains("sound: SOUND: ON", printed);
		Assert.Contains("music: MUSIC: OFF", printed);
		Run("click Campaign", "frames 1", "press P");
		printed = Run("click sound", "click music", "frames 1");
		Assert.Contains("sound: SOUND: OFF", printed);
		Assert.Contains("music: MUSIC: ON", printed);
		Assert.Equal(0, AudioListener.volume);
		Assert.True(Find<AudioSource>("Music").isPlaying);
		Run("click sound", "click music");
		Assert.Equal(1, AudioListener.volume);
		Assert.False(Find<AudioSource>("Music").isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("Music"));
	}

	[Fact]
	public void Y8LogoHoversAndOpensY8WithItsFields() {
		Start();
		Run("hover Y8Logo");
		// Each hover flips the logo between 1.07 scale with col2 and 1 scale with col1.
		Assert.Equal(1.07f, GameObject.Find("Y8Logo").transform.localScale.x);
		Assert.Equal(Find<Y8Click>("Y8Logo").col2, Find<Image>("Y8Logo").color);
		Run("hover Y8Logo");
		Assert.Equal(1f, GameObject.Find("Y8Logo").transform.localScale.x);
		Assert.Equal(Find<Y8Click>("Y8Logo").col1, Find<Image>("Y8Logo").color);
		string printed = Run("click Y8Logo", "click PlayMore");
		// utm_source is the host of the page URL, localhost for the default one.
		Assert.Contains("Open URL: http://www.y8.com/?utm_source=localhost&utm_medium=g_menulogo&utm_campaign=terre_defense", printed);
		Assert.Contains("Y8 logo click event: shoot_them_all", printed);
		Assert.Contains("Open URL: http://www.y8.com/?utm_source=localhost&utm_medium=g_moregames&utm_campaign=terre_defense", printed);
	}

	[Fact]
	public void IdnetLogoHoversAndOpensIdnet() {
		Start();
		Run("hover IdnetLogo");
		Assert.Equal(1.07f, GameObject.Find("IdnetLogo").transform.localScale.x);
		Assert.Equal(Find<IDnetClicked>("IdnetLogo").col2, Find<Image>("IdnetLogo").color);
		Run("hover IdnetLogo");
		Assert.Equal(Find<IDnetClicked>("IdnetLogo").col1, Find<Image>("IdnetLogo").color);
		Assert.Contains("Open URL: https://www.id.net/", Run("click IdnetLogo"));
	}

	[Fact]
	public void BrandingTakesTheDomainAndOpensY8WithItsFields() {
		Start("http://games.example.org/play/");
		// The domain is the host part of the page URL.
		Assert.Equal("games.example.org", BrandingScript.DomainName);
		string printed = Run("click PreLoaderLogo", "click MoreGames", "click BrandingLogo", "click IdnetLink");
		Assert.Contains("Open URL: http://www.y8.com/?utm_source=games.example.org&utm_medium=g_prelogo&utm_campaign=idnet", printed);
		Assert.Contains("Open URL: http://www.y8.com/?utm_source=games.example.org&utm_medium=g_moregames&utm_campaign=idnet", printed);
		Assert.Contains("Open URL: http://www.y8.com/?utm_source=games.example.org&utm_medium=g_menulogo&utm_campaign=idnet", printed);
		Assert.Contains("Open URL: http://www.id.net", printed);
	}

	[Fact]
	public void OnAnIgnoredDomainNoLogoOrBrandingClickOpensAnything() {
		Start("http://www.y8.com/games/shooter");
		// On this domain the logos and branding open nothing, hover leaves the Y8 logo unchanged,
		// and the PlayMore button is absent.
		string printed = Run("click Y8Logo", "click PlayMore", "hover Y8Logo", "click IdnetLogo", "click PreLoaderLogo", "click MoreGames", "click BrandingLogo");
		Assert.DoesNotContain("Open URL", printed);
		Assert.DoesNotContain("click event", printed);
		Assert.Contains("Nothing to click: PlayMore", printed);
		Assert.Equal(Color.white, Find<Image>("Y8Logo").color);
		Assert.Equal(1f, GameObject.Find("Y8Logo").transform.localScale.x);
	}

	[Fact]
	public void HoverResizesTheButtonSquare() {
		Start();
		Run("hover Campaign");
		// Hovering a menu button sets its size to 110 by 110.
		Assert.Equal(new Vector2(110, 110), Find<RectTransform>("Campaign").rect.size);
	}
}
