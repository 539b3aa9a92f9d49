/*
 * Draws the menu screens with immediate-mode GUI, driven by the static state: main, car select,
 * level select, and win or lose results after a level. Drive sets the state and LevelController
 * calls toMenu on returning, which reloads unlocked levels from PlayerPrefs, formats the level
 * time and sets banners, interstitials and music from configuration. Level buttons load scene
 * "Level"+n additively and then switch LevelController to the game state; OnGUI draws nothing
 * while in game. Update rocks the start button and treats Escape as a step back through the
 * screens.
 */
using System;
using com.beltelor.LORVARELGame;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

public class Menu : MonoBehaviour {
	/// <summary>
	/// Highest car sheet index: sheets 0 and 1 exist, giving cars 1 to 8.
	/// </summary>
	private const int maxSheets = 1;
	public const int STATE_MAIN = 0;
	public const int STATE_CAR = 1;
	public const int STATE_LEVEL = 2;
	public const int STATE_LOSE = 3;
	public const int STATE_WIN = 4;
	/// <summary>
	/// The start button swings at 15 degrees per second between about -10 and +10 degrees.
	/// </summary>
	private const int rotSpeed = 15;
	private const int rotAmpl = 10;

	/// <summary>
	/// Empty until configuration arrives in toMenu; the main screen's link buttons appear only
	/// after that.
	/// </summary>
	private Option<LORVARELConfig> config = F.none<LORVARELConfig>();
	private LevelController LC;
	private LORVARELGame game;
	private static int playSessionCounter;
	
	private Rect screenRect;
	private Rect startRect;
	private Rect btnPlayRect;
	private Rect btnPreviousRect;
	private Rect btnNextRect;
	private Rect noAdsRect;
	private Rect moreGamesRect;
	private Rect rateRect;
	private Rect btnBackRect;
	private Rect giftizRect;
	private Rect btnNextLvlRect;
	private Rect btnRetryLoseRect;
	private Rect btnRetryWonRect;
	private Rect car1Rect, car2Rect, car3Rect, car4Rect;

	private Texture mainMenu;
	private Texture ads;
	private Texture rate;
	private Texture more;
	private Texture start;
	#pragma warning disable 0414 // compiler fails to recognize that it gets set
	private Texture selectCar;
	private Texture selectCar1;
	private Texture selectLevel;
	private Texture backTexture;
	private Texture previousTexture;
	private Texture nextTexture;
	private Texture youLose;
	private Texture youWin;
	private Texture btnTexture;
	#pragma warning restore 0414
	
	private GUIStyle btnStyle;
	private GUIStyle textStyle;
	private string secondsText;

	/// <summary>
	/// Indexed directly by level number, so index 0 is not used; toMenu fills 1 to 15.
	/// </summary>
	private bool[] levelsUnlocked = new bool[16];
	private int currentSheet;
	
	public static int state = STATE_MAIN;
	/// <summary>
	/// Centre of the screen, the point the start button rotates around.
	/// </summary>
	private Vector2 pivot = new Vector2(Screen.width / 2f, Screen.height / 2f);
	private bool dirFwd = true;
	private float angle = 0;
	private static int count = 1;

	void Start() {
		useGUILayout = false;
		mainMenu = (Texture)Resources.Load ("Start window");
		ads = (Texture)Resources.Load ("ads_button");
		more = (Texture)Resources.Load ("more games_button");
		rate = (Texture)Resources.Load ("rate_button");
		start = (Texture)Resources.Load ("start_button");
		selectCar = (Texture)Resources.Load ("Choose car window");
		selectCar1 = (Texture)Resources.Load ("Choose car window 1");
		selectLevel = (Texture)Resources.Load ("Choose level window");
		youLose = (Texture)Resources.Load ("end_level_failed_window");
		youWin = (Texture)Resources.Load ("end_you_win_window");
		btnTexture = (Texture)Resources.Load("SkyTexture");
		backTexture = (Texture)Resources.Load ("back_button");
		previousTexture = (Texture)Resources.Load ("Previous button");
		nextTexture = (Texture)Resources.Load ("Next button");
		btnStyle = new GUIStyle();
		btnStyle.alignment = TextAnchor.MiddleCenter;
		btnStyle.fontSize = Mathf.RoundToInt(Screen.height * 0.05f);
		btnStyle.fontStyle = FontStyle.Bold;
		textStyle = new GUIStyle();
		// Channels are divided by 256, so 230 gives about 0.90.
		Color color = new Color(144f / 256, 212f / 256, 230f / 256);
		textStyle.normal.textColor = color;
		textStyle.active.textColor =  color;
		textStyle.hover.textColor =  color;
		textStyle.focused.textColor =  color;
		textStyle.fontSize = Mathf.RoundToInt(Screen.height * 0.06f);
		textStyle.fontStyle = FontStyle.Bold;
		screenRect = new Rect(0, 0, Screen.width, Screen.height);
		btnPlayRect = new Rect(Screen.width / 2 - Screen.width * 0.2f, Screen.height * 0.3f, Screen.width * 0.4f, Screen.height * 0.2f);
		btnRetryLoseRect = new Rect(Screen.width/2 - Screen.width * 0.25f, Screen.height * 0.6f, Screen.width * 0.5f, Screen.height * 0.2f);
		btnRetryWonRect = new Rect(Screen.width/2 - Screen.width * 0.4f, Screen.height * 0.6f, Screen.width * 0.4f, Screen.height * 0.2f);
		giftizRect = new Rect(Screen.width - Screen.height * 0.22f, Screen.height * 0.02f, Screen.height * 0.20f, Screen.height * 0.20f);
		#region car2lvl 1
		btnNextLvlRect = new Rect(Screen.width / 2, Screen.height * 0.6f, Screen.width * 0.4f, Screen.height * 0.2f);
		btnBackRect = new Rect(Screen.width * 0.05f, Screen.height * 0.05f, Screen.height * 0.15f, Screen.height * 0.15f);
		car1Rect = new Rect(Screen.width/2 - Screen.width * 0.28f, Screen.height * 0.255f, Screen.width * 0.25f, Screen.height * 0.23f);
		car2Rect = new Rect(Screen.width / 2 + Screen.width * 0.03f , Screen.height * 0.255f, Screen.width * 0.25f, Screen.height * 0.23f);
		car3Rect = new Rect(Screen.width/2 - Screen.width * 0.28f, Screen.height * 0.555f, Screen.width * 0.25f, Screen.height * 0.23f);
		car4Rect = new Rect(Screen.width/2 + Screen.width * 0.03f , Screen.height * 0.555f, Screen.width * 0.25f, Screen.height * 0.23f);
		btnPreviousRect = new Rect(Screen.width * 0.02f, Screen.height * 0.3f, Screen.width * 0.15f, Screen.height * 0.4f);
		startRect = new Rect(Screen.width * 0.3f, Screen.height * 0.33f, Screen.width * 0.4f, Screen.height * 0.2f);
		btnNextRect = new Rect(Screen.width * 0.83f, Screen.height * 0.3f, Screen.width * 0.15f, Screen.height * 0.4f);
		#endregion
		noAdsRect = new Rect(Screen.width * 0.055f, Screen.height * 0.67f, Screen.height * 0.20f, Screen.height * 0.20f);
		moreGamesRect = new Rect(Screen.width * 0.81f, Screen.height * 0.67f, Screen.height * 0.25f, Screen.height * 0.20f);
		rateRect = new Rect(Screen.width * 0.69f, Screen.height * 0.67f, Screen.height * 0.2f, Screen.height * 0.2f);
		// Level 1 is unlocked and saved on every start, so at least one level is always playable.
		PlayerPrefs.SetInt("level1", 1);
		PlayerPrefs.Save();
		LC = GetComponent<LevelController>();
		game = LORVARELGame.instance;
		// Runs the same refresh as a return from a level, filling the unlock flags and setting up
		// ads for the main screen.
		toMenu();
	}

	public void toMenu() {
		for(int i = 1; i < 16; i++) {
			// A level is unlocked only when its pref is exactly 1; a missing key reads as 0,
			// locked.
			levelsUnlocked[i] = (PlayerPrefs.GetInt("level" + i, 0) == 1);
		}
		playSessionCounter++;
		// Truncates to one decimal: 12.37 s becomes FloorToInt(123.7) = 123, then 12.3, shown as
		// "12.3 seconds".
		secondsText = ((Mathf.FloorToInt((Drive.levelTime*10.0f))/10.0f).ToString() + " seconds");
		game.configuration.onSuccess(c => config = F.some(c));
		// The inner callback needs both ads and configuration: banner visibility comes from
		// game.show-banner-in-menu, music starts only if not already playing and game.play-music
		// is true (false when missing), navigation screens get the start interstitial and result
		// screens the regular one. Midgame interstitials are stopped whether or not configuration
		// is ready.
		game.ads.onSuccess(ads => {
			game.configuration.onSuccess(cfg => {
				if(cfg.underlying.getBool("game.show-banner-in-menu")) ads.showBanner();
				else ads.hideBanner();
				if(!audio.isPlaying && cfg.underlying.optBool("game.play-music").getOrElse(false)) audio.Play();
				if(state == STATE_MAIN || state == STATE_CAR || state == STATE_LEVEL)
					ads.showStartInterstitial();
				if(state == STATE_WIN || state == STATE_LOSE) {
					ads.showInterstitial();
				}
			});
			ads.stopMidgameInterstitials();
		});
		updateWP8LiveTiles();
	}

	private void updateWP8LiveTiles() {
	}
	
	private void doSelectCar(int _carNr) {
		// Slot 1 to 4 plus four per sheet: slot 2 on sheet 1 gives car 6.
		var carNr = _carNr + currentSheet * 4;
		Drive.car = carNr;
		LORVARELGame.instance.analytics.Event("Action", "Picked car", "Car nr. " + carNr, carNr, null, null);
		state = STATE_LEVEL;
	}
	
	void OnGUI() {
		LORVARELGame.OnGUI();
		// During play Drive draws its own buttons, so the menu stays hidden.
		if (LC.gameState == LevelController.STATE_GAME) return;
		switch (state) {
		case STATE_MAIN:
			GUI.DrawTexture(screenRect, mainMenu);
			// Saves the matrix, rotates only the start texture by angle around the screen centre,
			// and restores it so later buttons are hit-tested unrotated.
			Matrix4x4 rot = GUI.matrix;
			GUIUtility.RotateAroundPivot(angle, pivot);
			GUI.DrawTexture(startRect, start);
			GUI.matrix = rot;
			// Invisible button over the start graphic; the visible part is the rotating texture.
			if(GUI.Button(btnPlayRect, string.Empty, GUIStyle.none)) {
				state = STATE_CAR;
			}
			// Each link button is drawn only when configuration is present and that link is set.
			config.each(cfg => {
				cfg.links.noAds.each(link => {
					GUI.DrawTexture(noAdsRect, ads);
					if(GUI.Button(noAdsRect, string.Empty, GUIStyle.none)) {
						Application.OpenURL(link);
					}
				});
				cfg.links.rate.each(link => {
					GUI.DrawTexture(rateRect, rate);
					if(GUI.Button(rateRect, string.Empty, GUIStyle.none)) {
						Application.OpenURL(link);
					}
				});
				cfg.links.moreGames.each(link => {
					GUI.DrawTexture(moreGamesRect, more);
					if(GUI.Button(moreGamesRect, string.Empty, GUIStyle.none)) {
						Application.OpenURL(link);
					}
				});
			});
			if (Application.platform == RuntimePlatform.Android)
			{
				// Draws whatever texture GetGiftizButtonTexture returns for the binding's current
				// button state, only on Android.
				GUI.DrawTexture(giftizRect, GetGiftizButtonTexture());
				if(GUI.Button(giftizRect, string.Empty, GUIStyle.none)) {
				    GiftizBinding.buttonClicked();
				}
			}
			break;
		case STATE_CAR:
			GUI.DrawTexture(screenRect, currentSheet == 0 ? selectCar : selectCar1);
			
			if(GUI.Button(car1Rect, string.Empty, GUIStyle.none)) {
				doSelectCar(1);
			}
			
			if(GUI.Button(car2Rect, string.Empty, GUIStyle.none)) {
				doSelectCar(2);
			}
			
			if(GUI.Button(car3Rect, string.Empty, GUIStyle.none)) {
				doSelectCar(3);
			}
			
			if(GUI.Button(car4Rect, string.Empty, GUIStyle.none)) {
				doSelectCar(4);
			}

			if(GUI.Button(btnBackRect, backTexture, GUIStyle.none)) {
				state = STATE_MAIN;
			}

			if(currentSheet > 0 && GUI.Button(btnPreviousRect, previousTexture, GUIStyle.none)) {
				currentSheet--;
			}

			if(currentSheet < maxSheets && GUI.Button(btnNextRect, nextTexture, GUIStyle.none)) {
				currentSheet++;
			}
			
			break;
		case STATE_LEVEL:
			GUI.DrawTexture(screenRect, selectLevel);

			// Grid of 3 rows by 4 columns (levels 1 to 12), centred horizontally: 4 widths plus 3
			// gaps. With 1000x600 px: width 180, gap 30, startpos 500 - 45 - 360 = 95, right edge
			// 95 + 810 = 905, first row top 300 - 30 - 90 = 180.
			float levelWidth = Screen.width * 0.18f;
			float levelHeight = Screen.height * 0.15f;
			float insideOffset = Screen.height * 0.05f;
			float startpos = Screen.width/2 - insideOffset * 1.5f - levelWidth * 2;
			Rect levelRect = new Rect(startpos, Screen.height/2 - insideOffset - levelHeight, levelWidth, levelHeight);
			for(int j = 1; j < 4; j++) {
				for(int i = 1; i < 5; i++) {
					GUI.DrawTexture(levelRect, btnTexture);
					// k runs 1 to 12 across the rows and indexes the unlock flags.
					int k = (j-1)*4 + i;
					if(GUI.Button(levelRect,levelsUnlocked[k] ? (((j-1)*4) + i).ToString() : "Locked", btnStyle)) {
						if(levelsUnlocked[k]) {
							Drive.level = ((j-1)*4) + i;
							// The level scene is loaded first; switching to game then spawns the
							// car and makes the camera follow it.
							Application.LoadLevelAdditive("Level" + (((j-1)*4) + i));
							LC.switchState(LevelController.STATE_GAME);
						}
					}
					levelRect.x = levelRect.x + levelWidth + insideOffset;
				}
				levelRect.x = startpos;
				levelRect.y = levelRect.y + insideOffset + levelHeight;
			}
			if(GUI.Button(btnBackRect, backTexture, GUIStyle.none)) {
				state = STATE_CAR;
			}
			break;
		case STATE_LOSE:
			GUI.DrawTexture(screenRect, youLose);
			if(GUI.Button(btnRetryLoseRect, string.Empty, GUIStyle.none)) {
				Application.LoadLevelAdditive("Level" + Drive.level);
				LC.switchState(LevelController.STATE_GAME);
			}
			if(GUI.Button(btnBackRect, backTexture, GUIStyle.none)) {
				state = STATE_LEVEL;
			}
			results();
			
			break;
		case STATE_WIN:
			// Runs on every frame of the win screen; the next level is unlocked only up to 12.
			if(Drive.level < 12) {
				unlockLevel(Drive.level + 1);
			}
			GUI.DrawTexture(screenRect, youWin);
			results();
			if(GUI.Button(btnNextLvlRect, string.Empty, GUIStyle.none)) {
				// Level 12 is the last one, so Next returns to level select instead of loading a
				// level.
				if(Drive.level == 12) {
					state = STATE_LEVEL;
				} else {
					Drive.level++;
					Application.LoadLevelAdditive("Level" + Drive.level);
					LC.switchState(LevelController.STATE_GAME);
				}
			}
			if(GUI.Button(btnRetryWonRect, string.Empty, GUIStyle.none)) {
				Application.LoadLevelAdditive("Level" + Drive.level);
				LC.switchState(LevelController.STATE_GAME);
			}
			if(GUI.Button(btnBackRect, backTexture, GUIStyle.none)) {
				state = STATE_LEVEL;
			}
			break;
		}
	}

	/// <summary>
	/// Maps the binding's button state to a texture loaded from Resources on each call; Default and
	/// any unlisted state return null.
	/// </summary>
	public Texture GetGiftizButtonTexture()
	{
		Texture buttonTexture = null;
		
		switch (GiftizBinding.giftizButtonState)
		{
		case GiftizBinding.GiftizButtonState.Default:
			buttonTexture = null; 
			break;
		case GiftizBinding.GiftizButtonState.Logo:
			buttonTexture = (Texture)Resources.Load ("giftiz_logo");
			break;
		case GiftizBinding.GiftizButtonState.Badge:
			buttonTexture = (Texture)Resources.Load ("giftiz_logo_badge");
			break;
		case GiftizBinding.GiftizButtonState.Warning:
			buttonTexture = (Texture)Resources.Load ("giftiz_logo_warning");
			break;
		}
		
		return buttonTexture;
	}
	
	/// <summary>
	/// Sets both the pref and the in-memory flag so the level grid updates without waiting for
	/// toMenu.
	/// </summary>
	private void unlockLevel(int level) {
		PlayerPrefs.SetInt("level" + level, 1);
		levelsUnlocked[level] = true;
	}
	
	/// <summary>
	/// Draws the level time and the points as outlined text one above the other, right of centre.
	/// </summary>
	private void results() {
		OGUI.DrawOutline(new Rect(Screen.width/2 - (Screen.width * 0.02f), Screen.height * 0.38f, Screen.width * 0.4f, Screen.height * 0.1f), secondsText, textStyle, new Color(48f / 256, 121f / 256, 143f / 256));
		OGUI.DrawOutline(new Rect(Screen.width/2 - (Screen.width * 0.02f), Screen.height * 0.46f, Screen.width * 0.4f, Screen.height * 0.1f), Drive.levelPoints.ToString(), textStyle, new Color(48f / 256, 121f / 256, 143f / 256));
	}
	
	void Update() {
		// Ping-pong: angle rises until it reaches 10, then falls until it reaches -10; it can pass
		// either limit by one frame's step.
		if (dirFwd) {
			if (angle < rotAmpl) {
				// 10 is the amplitude (width of the shaking)
				angle += rotSpeed * Time.deltaTime;
				
			} else {
				dirFwd = false;
			}
		} else {			
			if (angle > -rotAmpl) {
				angle -= rotSpeed * Time.deltaTime;
			} else {
				dirFwd = true;
			}
		}

		// The rocking keeps running in game, but Escape is left to Drive while a level is playing.
		if(LC.gameState == LevelController.STATE_GAME) { return; }

		// Escape steps back one screen; on the main screen it shows the quit interstitial and
		// quits.
		if(LORVARELGame.ESCPressed) {
			if(state == STATE_WIN || state == STATE_LOSE) {
				state = STATE_LEVEL;
			} else if(state == STATE_LEVEL) {
				state = STATE_CAR;
			} else if(state == STATE_CAR) {
				state = STATE_MAIN;
			} else {
				LORVARELGame.instance.ads.onSuccess(ads => ads.showQuitInterstitial());
				Application.Quit();
			}
		}
	}
}
