// Stands in for the Giftiz Unity SDK: no network; calls write a log line, and a completed mission badges the button.
using UnityEngine;

public static class GiftizBinding {
	public enum GiftizButtonState { Default, Logo, Badge, Warning }

	public static GiftizButtonState giftizButtonState = GiftizButtonState.Logo;

	public static void missionComplete() {
		Debug.Log("Giftiz: missionComplete");
		giftizButtonState = GiftizButtonState.Badge;
	}

	public static void buttonClicked() { Debug.Log("Giftiz: buttonClicked"); }
}
