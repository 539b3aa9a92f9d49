/*
 * Tests the rules the jobs rest on. Each test starts the game afresh through Play.Start, often
 * with an edited config or more levels open, then checks the log, the screen or PlayerPrefs.
 */
using UnityEngine;
using Xunit;
using static Play;

// The rules and branches the jobs rest on.
public class RuleTests {
	[Fact]
	public void WinningLevel12UnlocksNothingAndNextGoesToLevelChoice() {
		Start(open: 12);
		// With 12 levels open, (652, 372) picks level 12, the last level, and winning it unlocks
		// no level13.
		Run(toCars, car1, "click 652 372", fast);
		Assert.Equal(12, Drive.level);
		Assert.DoesNotContain("LoadLevelAdditive", Run(next));
		Assert.Contains("texture Choose level window", Show());
		Assert.Equal(0, PlayerPrefs.GetInt("level13", 0));
	}

	[Fact]
	public void GiftizMissionOnlyOnTheFirstWinOfLevel5() {
		Start(open: 5);
		Assert.Contains("Giftiz: missionComplete", Run(toCars, car1, "click 148 276", fast));
		// A second win of level 5, reached after the click at (240, 336), reports no mission.
		Assert.DoesNotContain("Giftiz", Run("click 240 336", fast));
	}

	[Fact]
	public void FlippedCarLosesOnlyWhenSlow() {
		Start();
		Run(toCars, car1, level1, "wait 3");
		car.transform.localEulerAngles = new Vector3(0, 0, 180);
		car.transform.rigidbody.velocity = new Vector3(5, 0, 0);
		// Upside down but moving at 5, the car is not lost; once at rest, it is lost within a
		// frame.
		Assert.DoesNotContain("Lost", Run("wait 5"));
		car.transform.rigidbody.velocity = new Vector3(0, 0, 0);
		Assert.Contains("Analytics: Level / Lost", Run("wait 1"));
	}

	[Fact]
	public void OnlyATouchOnTheRightHalfDrives() {
		Start();
		// A touch left of x = 400, half of the 800-wide screen, leaves the car standing still.
		Run(toCars, car1, level1, "wait 3", "touch 300 200 30");
		Assert.Equal(0, car.transform.rigidbody.velocity.x);
		Run("touch 500 200 30");
		Assert.True(car.transform.rigidbody.velocity.x > 5);
	}

	[Fact]
	public void SuddenSpeedChangeShakesTheScreen() {
		Start();
		Run(toCars, car1, level1, "wait 3");
		Assert.Equal(2, Camera.main.transform.position.y);
		car.transform.rigidbody.velocity = new Vector3(15, 0, 0);
		Run("wait 2");
		Assert.NotEqual(2, Camera.main.transform.position.y);
	}

	[Fact]
	public void BadPlayButtonEntryIsLoggedAndTheDefaultKept() {
		// An unreadable top value is logged as an error, and the play button keeps its default
		// rect (688, 384, 72, 72).
		Start(config: c => c["game"]["play-button-pos"]["top"] = "low");
		var drive = Run(toCars, car1, level1, "wait 1", "show");
		Assert.Contains("ERROR ", drive);
		Assert.Contains("texture Play button (688, 384, 72, 72)", drive);
	}

	[Fact]
	public void MenuBannerAndMusicFollowTheConfig() {
		var menu = Start(config: c => {
			c["game"]["show-banner-in-menu"] = false;
			c["game"]["play-music"] = false;
		});
		Assert.Contains("InMobi: banner destroyed", menu);
		Assert.DoesNotContain("InMobi: banner Size", menu);
		Assert.DoesNotContain("Main Camera: Play", menu);
	}

	[Fact]
	public void StartInterstitialOnlyOnceARun() {
		Start();
		Assert.DoesNotContain("interstitial shown", Run(toCars, car1, level1, back));
	}

	[Fact]
	public void MidgameInterstitialsEachIntervalOfPlayThenStop() {
		Start(config: c => c["ads"]["midgame-interstitial-interval"] = 1);
		Run(toCars, car1, level1);
		// At 60 frames a second, an interval of 1 falls between frame 50 and frame 65; after
		// leaving the level, no interstitial comes within 120 frames.
		Assert.DoesNotContain("interstitial shown", Run("wait 50"));
		Assert.Contains("interstitial shown", Run("wait 15"));
		Run(back);
		Assert.DoesNotContain("interstitial shown", Run("wait 120"));
	}
}
