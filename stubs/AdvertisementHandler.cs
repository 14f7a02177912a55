/*
 * Stand-in for the ad plugin: no ad unit is loaded and nothing is shown.
 */
public static class AdvertisementHandler {
	public enum AdvSize { BANNER }
	public enum AdvOrientation { HORIZONTAL }
	public enum Position { TOP, CENTER_HORIZONTAL }
	public enum AnimationInType { SLIDE_IN_LEFT }
	public enum AnimationOutType { FADE_OUT }
	public enum LevelOfDebug { LOW }

	public static void Instantiate(string adUnitId, AdvSize size, AdvOrientation orientation, Position vertical,
			Position horizontal, bool isTesting, AnimationInType animationIn, AnimationOutType animationOut, LevelOfDebug level) {
	}

	public static void EnableAds() {
	}

	public static void ShowAds() {
	}

	public static void HideAds() {
	}
}
