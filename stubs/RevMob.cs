// Stands in for the RevMob Unity SDK: no network; banners write a log line, a fullscreen ad is loaded at once, and the
// listener object is told of it through SendMessage, as the SDK does.
using System.Collections.Generic;
using UnityEngine;

public class RevMob {
	public enum Position { TOP_CENTER, BOTTOM_CENTER }

	readonly string listener;

	RevMob(string listener) { this.listener = listener; }

	public static RevMob Start(Dictionary<string, string> appIds, string listenerObjectName) {
		Debug.Log("RevMob: started with " + string.Join(", ", appIds));
		return new RevMob(listenerObjectName);
	}

	public void ShowBanner(Position position, int x, int y, int width, int height) {
		Debug.Log("RevMob: banner at " + position + " " + new Rect(x, y, width, height));
	}

	public RevMobFullscreen CreateFullscreen() {
		// Tells the listener before returning; the SDK tells it once loaded.
		GameObject.Find(listener).SendMessage("AdDidReceive", "Fullscreen");
		return new RevMobFullscreen(listener);
	}
}

public class RevMobFullscreen {
	readonly string listener;

	internal RevMobFullscreen(string listener) { this.listener = listener; }

	public void Show() {
		Debug.Log("RevMob: fullscreen shown");
		GameObject.Find(listener).SendMessage("AdDisplayed", "Fullscreen");
	}

	public void Release() { }
}
