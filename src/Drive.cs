/*
 * Controls the player's car during a level and reports how the level ends. Start caches the car's
 * z position and x/y rotation, loads the button textures and places the play button. Each Update
 * reads forward input, pushes the rigidbody, pins the car to its plane, works out a signed speed,
 * and detects a loss or a sudden speed change that shakes the camera. Triggers handle coins and
 * the finish line. Every exit sets the static Menu.state first and then calls
 * LevelController.switchState(STATE_MENU), which destroys the level and the car and shows that
 * menu screen. The static level, car, speed, levelTime and levelPoints are shared with Menu, which
 * sets the first two and reads the time and points for its results.
 */
using UnityEngine;
using com.beltelor.LORVARELGame;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Utilities;
using com.beltelor.LORVARELLib.Logger;

public class Drive : MonoBehaviour {

	/// <summary>
	/// Set by Menu before a level scene is loaded; used here in analytics labels, and by Menu to
	/// reload the level and unlock the next one.
	/// </summary>
	public static int level = 1;
	/// <summary>
	/// Picks which "car"+car resource is spawned as the visible skin; Menu sets it to the chosen
	/// slot plus four per sheet.
	/// </summary>
	public static int car= 1;
	private Rect playButtonRect;

	private LevelController LC;
	private GameObject _lvlRoot;
	/// <summary>
	/// Finds the object named "Level" on first use and caches it; coin sounds are parented to it so
	/// they are removed when LevelController destroys "Level".
	/// </summary>
	private GameObject lvlRoot {get {return _lvlRoot ?? (_lvlRoot = GameObject.Find("Level")); } }
	private GameObject goSkin;
	/// <summary>
	/// zPos, xRot and yRot are captured in Start and written back every Update, so the car only
	/// moves in x/y and only rolls around z.
	/// </summary>
	private float zPos;
	private float xRot;
	private float yRot;
	/// <summary>
	/// Signed: negative while moving toward -x, and forced to 0 when the x velocity is exactly
	/// zero.
	/// </summary>
	public static float speed;
	public static float levelTime ;
	public static int levelPoints;
	private Texture backTexture;
	private Texture playTexture;
	private float oldMagnitutde;
	public static bool childrenMergeDone = false;
	/// <summary>
	/// Seconds of camera shake left; shakeScreen sets it and Update counts it down.
	/// </summary>
	private float shakeCooldown = 0;
	/// <summary>
	/// Camera height at start; the shake jitters y around this value so the camera does not drift
	/// up or down.
	/// </summary>
	private float originY;

	// Use this for initialization
	void Start () {
		zPos = transform.position.z;
		xRot = transform.localEulerAngles.x;
		yRot = transform.localEulerAngles.y;
		levelTime = 0;
		levelPoints = 0;
		backTexture = (Texture)Resources.Load ("back_button");
		playTexture = (Texture)Resources.Load ("Play button");
		originY = Camera.main.transform.position.y;
		LC = Camera.main.GetComponent<LevelController>();
		
		LORVARELGame.instance.analytics.Event("Level", "Played", "Level nr. " + level, level, null, null);
		// Midgame interstitials run only while driving; Menu.toMenu stops them again.
		LORVARELGame.instance.ads.onSuccess(ads => ads.startMidgameInterstitials());

		// The play button is a square with side 15% of screen height, by default with its right
		// edge at 95% width and its top at 80% height.
		var width = Screen.height * 0.15f;
		var height = Screen.height * 0.15f;
		playButtonRect = new Rect(
			Screen.width * 0.95f - width, Screen.height * 0.8f, width, height
		);
		LORVARELGame.instance.ads.onSuccess(ads => ads.showBanner());
		// Once configuration arrives, "right" and "top" fractions from game.play-button-pos move
		// the button but keep its size; e.g. right 0.9 on a 1000 px wide screen with a 120 px
		// button gives x = 780. Any exception is logged and the default position stays.
		LORVARELGame.instance.configuration.onSuccess(config => {
			F.doTry(() => {
				var c = config.underlying.getSubConfig("game.play-button-pos");
				playButtonRect = playButtonRect.with(
					Screen.width * c.getFloat("right") - width,
					Screen.height * c.getFloat("top")
				);
			}).exception.each(Log.error);
		});
		
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("coin")) {
			//grabbed coin yay!
			levelPoints += 15;
			GameObject coinSound = (GameObject)Instantiate(Resources.Load("coinSound"));
			coinSound.transform.parent = lvlRoot.transform;
			Destroy(other.gameObject);
		}
		if(other.CompareTag("finish")) {
			Menu.state = Menu.STATE_WIN;
			// The level6 pref is still 0 on finishing level 5 the first time, because Menu unlocks
			// the next level only once the win screen is drawn.
			if (level == 5 && PlayerPrefs.GetInt("level6", 0) == 0) // Before they get there
				GiftizBinding.missionComplete();

			LORVARELGame.instance.analytics.Event("Level", "Won", "Level nr. " + level, level, null, null);
			//finnished puteting you in the you won state
			LC.switchState(LevelController.STATE_MENU);
		}
	}

	void OnGUI() {
		LORVARELGame.OnGUI();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		useGUILayout = false;
		// Back button in the top-left corner leaves to level select without a win or loss.
		if(GUI.Button(new Rect(Screen.width * 0.05f, Screen.height * 0.05f, Screen.height * 0.15f, Screen.height * 0.15f), backTexture, GUIStyle.none)) {
			Menu.state = Menu.STATE_LEVEL;
			LC.switchState(LevelController.STATE_MENU);
		}
		GUI.DrawTexture(playButtonRect, playTexture);
	}

	/// <summary>
	/// True when any touch is on the right half of the screen or the right arrow key is held.
	/// </summary>
	bool goForward {
		get {
			foreach (var t in Input.touches)
				if(t.position.x > Screen.width / 2) return true;
			return Input.GetKey(KeyCode.RightArrow);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(LORVARELGame.ESCPressed) {
			Menu.state = Menu.STATE_LEVEL;
			LC.switchState(LevelController.STATE_MENU);
			
		}
		// Until CombineChildren reports done, the component is fetched or added each frame. Once
		// done, the skin is spawned, the combined mesh becomes the MeshCollider's mesh, and the
		// root renderer is hidden so only the skin shows.
		if(!goSkin) {
			CombineChildren combiner = gameObject.GetComponent<CombineChildren>();
			if(combiner == null) {
				combiner = gameObject.AddComponent<CombineChildren>();
			}
			if(combiner.done) {
				goSkin = (GameObject)Instantiate(Resources.Load("car"+car));
				goSkin.transform.parent = transform;
				goSkin.transform.localPosition = new Vector3(0, 0.2f, -1);
				((MeshCollider)collider).sharedMesh = GetComponent<MeshFilter>().mesh;
				transform.renderer.enabled = false;
			}
		}
		if(goForward) {
			// Accelerates only below 20 units/s and only while the z tilt is within 90 degrees of
			// upright, adding a small z spin and a forward x force, both scaled by frame time.
			if(transform.rigidbody.velocity.magnitude < 20) {
				if(transform.localEulerAngles.z < 90 || transform.localEulerAngles.z > 270) {
					transform.rigidbody.angularVelocity +=
						new Vector3(0, 0, Time.deltaTime * 0.5f);
					transform.rigidbody.AddForce(new Vector3(Time.deltaTime * 800, 0, 0));
				}
			}
		}
		// Re-pins z and the x/y rotation after physics may have moved them.
		transform.position = new Vector3(transform.position.x, transform.position.y, zPos);
	
		transform.localEulerAngles = new Vector3(xRot, yRot, transform.localEulerAngles.z);

		speed = transform.rigidbody.velocity.magnitude;
		if(transform.rigidbody.velocity.x < 0) {
			speed = -speed;
		}
		// Euler z runs 0 to 360, so this branch means the car is between 90 and 270 degrees, on
		// its roof; it counts as lost only when it has also nearly stopped (|speed| < 1).
		if(!(transform.localEulerAngles.z < 90)) {
			if(!(transform.localEulerAngles.z > 270) && Mathf.Abs(speed) < 1) {
				Menu.state = Menu.STATE_LOSE;
				LORVARELGame.instance.analytics.Event("Level", "Lost", "Level nr. " + level, level, null, null);
				//did not finish so you lost
				LC.switchState(LevelController.STATE_MENU);
			}
		}
		if(transform.rigidbody.velocity.x == 0) {
			speed = 0;	
		}
		// Engine pitch follows signed speed: 15 gives pitch 2, 0 gives 1, and -15 in reverse gives
		// 0.
		audio.pitch = 1 + (speed / 15);

		levelTime += Time.deltaTime;
		// Falling below y = -12 counts as leaving the track.
		if(transform.position.y < -12) {
			Menu.state = Menu.STATE_LOSE;
			LORVARELGame.instance.analytics.Event("Level", "Lost", "Level nr. " + level, level, null, null);
			//out of bounds and so you lost
			LC.switchState(LevelController.STATE_MENU);
		}

		// A change of more than 8 in speed between frames, e.g. 18 to 9 on a hard landing, starts
		// a 0.5 s shake.
		float delta = Mathf.Abs(oldMagnitutde - transform.rigidbody.velocity.magnitude);
		if (delta > 8)
			shakeScreen();
		oldMagnitutde = transform.rigidbody.velocity.magnitude; 

		if (shakeCooldown > 0)
		{
			shakeCooldown -= Time.deltaTime;
			// Each shake frame moves x by up to ±0.15 from its current value and sets y to within
			// ±0.15 of originY.
			Camera.main.transform.position = new Vector3(
				Camera.main.transform.position.x + (Random.value - 0.5f) * 0.3f,
				originY + (Random.value - 0.5f) * 0.3f,
				Camera.main.transform.position.z);
		}
	}
	
	void shakeScreen()
	{
		shakeCooldown = 0.5f;
	}
}
