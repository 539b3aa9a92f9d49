using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Play;

// One test a job of ../shared/JOBS.md, played through the example's scene and input.
public class JobTests {
	[Fact]
	public void MainMenuSwingsStartAndPlayOpensCarChoice() {
		Start();
		// The start button is drawn under a rotation, and the GUI stub marks such a texture with
		// "rotated".
		Assert.Matches("texture Start window .*\ntexture start_button .* rotated", Show());
		Assert.Contains("texture Choose car window ", Run(toCars, "show"));
	}

	[Fact]
	public void MenuLinksShowOnlyWhenConfiguredAndOpenTheirUrl() {
		Start(config: c => c["links"].AsObject().Remove("rate"));
		var screen = Show();
		Assert.Contains("texture ads_button", screen);
		Assert.Contains("texture more games_button", screen);
		Assert.DoesNotContain("rate_button", screen);
		Assert.Contains("Application.OpenURL market://search?q=pub:Beltelor", Run("click 700 370"));
	}

	[Fact]
	public void GiftizButtonOnAndroidShowsItsStateAndReportsClicks() {
		Start();
		Assert.DoesNotContain("giftiz", Show());
		Start(android: true);
		GiftizBinding.giftizButtonState = GiftizBinding.GiftizButtonState.Warning;
		// One more frame is needed so that OnGUI redraws the button with the state set after
		// Start.
		Assert.Contains("texture giftiz_logo_warning", Run("wait 1", "show"));
		Assert.Contains("Giftiz: buttonClicked", Run("click 742 57"));
	}

	[Fact]
	public void CarChoiceHasTwoSheetsAndNumbersCarsBySheet() {
		Start();
		// The click at (724, 240) turns to the second sheet, labelled window 1; the click at (524,
		// 320) then picks car 8 on it.
		var sheet = Run(toCars, "click 724 240", "show");
		Assert.Contains("texture Choose car window 1 ", sheet);
		Assert.Contains("Previous button", sheet);
		Assert.DoesNotContain("Next button", sheet);
		Assert.Contains("Analytics: Action / Picked car / Car nr. 8 / 8", Run("click 524 320"));
		Assert.Contains("texture Choose level window", Show());
		Assert.Contains("texture Start window", Run(back, back, "show"));
	}

	[Fact]
	public void LevelChoiceOpensOnlyUnlockedLevels() {
		Start();
		var screen = Run(toCars, car1, "show");
		Assert.Contains("button \"1\"", screen);
		// With only level 1 open, eleven of the twelve level buttons read Locked, and a click on
		// one of them loads nothing.
		Assert.Equal(11, Regex.Matches(screen, "button \"Locked\"").Count);
		Assert.DoesNotContain("LoadLevelAdditive", Run("click 316 180"));
		Assert.Contains("Application.LoadLevelAdditive Level1", Run(level1));
		Assert.NotNull(car);
		Assert.Contains("texture Choose car window", Run(back, back, "show"));
	}

	[Fact]
	public void DrivingMovesTheSkinnedCarAndTheCameraFollows() {
		Start();
		var played = Run(toCars, "click 524 177", level1, "wait 3");
		Assert.Contains("Analytics: Level / Played / Level nr. 1 / 1", played);
		Assert.Contains("InMobi: banner", played);
		Assert.NotNull(GameObject.Find("car2(Clone)"));
		// The chosen skin car2 is instantiated, and the plain car's renderer is hidden.
		Assert.False(car.transform.renderer.enabled);
		Assert.Contains("texture Play button (648, 360, 72, 72)", Show());
		// 60 frames of RightArrow are one second of driving.
		Run("key RightArrow 60");
		Assert.True(car.transform.position.x > 5);
		Assert.True(Mathf.Abs(car.transform.position.x - Camera.main.transform.position.x) < 0.5f);
		Assert.True(car.transform.audio.pitch > 1.5f);
	}

	[Fact]
	public void CoinGivesPointsSoundAndIsGone() {
		Start();
		Run(toCars, car1, level1);
		// 100 frames carry the car past the coin at x = 10; the coin adds 15 points, plays its
		// sound and is destroyed.
		Assert.Contains("AudioSource coinSound(Clone): Play", Run("key RightArrow 100"));
		Assert.Equal(15, Drive.levelPoints);
		Assert.Null(GameObject.Find("coin"));
	}

	[Fact]
	public void WinShowsResultsUnlocksNextLevelAndNextPlaysIt() {
		Start();
		var won = Run(toCars, car1, level1, fast);
		Assert.Contains("Analytics: Level / Won / Level nr. 1 / 1", won);
		Assert.Contains("Chartboost: interstitial shown", won);
		var screen = Show();
		Assert.Contains("texture end_you_win_window", screen);
		Assert.Matches("label \"\\d+\\.\\d seconds\"", screen);
		Assert.Contains("label \"15\"", screen);
		// Winning level 1 unlocks level2 in PlayerPrefs, and Next loads that level.
		Assert.Equal(1, PlayerPrefs.GetInt("level2", 0));
		Assert.Contains("Application.LoadLevelAdditive Level2", Run(next));
		Assert.Equal(2, Drive.level);
	}

	[Fact]
	public void FallingInTheGapLosesAndRetryPlaysAgain() {
		Start();
		// 30 frames of throttle are too few to clear the gap between x = 30 and x = 36; the 400
		// frames give the car time to fall and lose, by then holding the coin's 15 points.
		var lost = Run(toCars, car1, level1, "key RightArrow 30", "wait 400");
		Assert.Contains("Analytics: Level / Lost / Level nr. 1 / 1", lost);
		Assert.DoesNotContain("Won", lost);
		var screen = Show();
		Assert.Contains("texture end_level_failed_window", screen);
		Assert.Contains("label \"15\"", screen);
		Assert.Equal(0, PlayerPrefs.GetInt("level2", 0));
		Assert.Contains("Application.LoadLevelAdditive Level1", Run("click 400 336"));
	}

	[Fact]
	public void BackButtonAndEscapeLeaveTheLevel() {
		Start();
		Run(toCars, car1, level1, back);
		Assert.Null(car);
		Assert.Contains("texture Choose level window", Show());
		// Escape inside a level acts as the Back button does.
		Run(level1, "key Escape");
		Assert.Null(car);
		Assert.Contains("texture Choose level window", Show());
	}

	[Fact]
	public void EscapeWalksBackThroughTheMenusThenQuits() {
		Start();
		Run(toCars, car1, level1, fast);
		Assert.Contains("texture Choose level window", Run("key Escape", "show"));
		Assert.Contains("texture Choose car window", Run("key Escape", "show"));
		Assert.Contains("texture Start window", Run("key Escape", "show"));
		// At the start menu Escape shows an interstitial first and then quits the application.
		Assert.Matches("interstitial shown.*\n(.*\n)*Application.Quit", Run("key Escape"));
		Assert.True(Host.quitting);
	}

	[Fact]
	public void MenuShowsBannerStartInterstitialAndMusic() {
		var menu = Start();
		Assert.Contains("InMobi: banner Size_468X60 at BottomCenter", menu);
		Assert.Contains("Chartboost: interstitial shown", menu);
		Assert.Contains("AudioSource Main Camera: Play", menu);
	}

	[Fact]
	public void ResultsTextIsDrawnWithItsOutline() {
		Start();
		Run(toCars, car1, level1, fast);
		var points = Show().Split('\n').Where(l => l.StartsWith("label \"15\"")).ToList();
		// The points label is drawn five times: four outline copies in the dark color, then the
		// light fill last, at its own rect.
		Assert.Equal(5, points.Count);
		Assert.Equal(4, points.Count(l => l.EndsWith("RGBA(0.188, 0.473, 0.559, 1.000)")));
		Assert.EndsWith("(384, 220.8, 320, 48) RGBA(0.563, 0.828, 0.898, 1.000)", points[4]);
	}
}
