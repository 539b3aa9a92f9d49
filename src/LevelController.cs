/*
 * Keeps the camera in either menu or game state. Entering the game spawns the "car" resource and
 * records its x offset from the camera, which Update then keeps so the camera follows the car.
 * Leaving destroys the "Level" and "car" objects and calls Menu.toMenu to refresh the menu.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {
	public const int STATE_MENU = 0;
	public const int STATE_GAME = 1;

	public int gameState { get; private set; }
	private Menu M;
	
	// Use this for initialization
	void Start () {
		gameState = STATE_MENU;
		cameraPos = transform.position;
		M = GetComponent<Menu>();
	}

	private Vector3 cameraPos;
	private float dist;
	private GameObject obj;
	public void switchState(int newState) {
		// Reset on every call, even when the state does not change, which also clears any shake
		// offset.
		transform.position = cameraPos;
		if(newState != gameState) {
			gameState = newState;
			if(gameState == STATE_GAME) {
				obj = (GameObject)Instantiate(Resources.Load("car"));
				// Named so that GameObject.Find("car") can find and destroy it on leaving the
				// game.
				obj.name = "car";
				// Horizontal gap the camera keeps behind or ahead of the car while following.
				dist = obj.transform.position.x - transform.position.x;
			} else {
				Destroy(GameObject.Find("Level"));
				Destroy(GameObject.Find("car"));
				M.toMenu();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(gameState == STATE_GAME) {
			transform.position = new Vector3(obj.transform.position.x - dist, transform.position.y, transform.position.z);
		}
	}
}
