/*
 * Tells which device the game runs on: Android and other non-iOS players by platform alone, and
 * iOS devices by screen size, whatever the orientation.
 */
using UnityEngine;

public enum Platform {iPhone, iPhoneRetina, iPhone5, iPad, iPadRetina, Android, Other};

public static class Platforms {
	/// <summary>
	/// iOS devices are told apart by their screen, e.g. 1136 x 640 is an iPhone 5.
	/// </summary>
	public static Platform platform {
		get {
			if (Application.platform == RuntimePlatform.Android) {
				return Platform.Android;
			}
			if (Application.platform != RuntimePlatform.IPhonePlayer) {
				return Platform.Other;
			}
			int longSide = Mathf.Max(Screen.width, Screen.height);
			int shortSide = Mathf.Min(Screen.width, Screen.height);
			// The short side is checked first, so 2048 x 1536 gives iPadRetina and 1024 x 768
			// gives iPad; only then does 960 x 640 give iPhoneRetina.
			if (shortSide >= 1536) {
				return Platform.iPadRetina;
			}
			if (shortSide >= 768) {
				return Platform.iPad;
			}
			if (longSide >= 1136) {
				return Platform.iPhone5;
			}
			return longSide >= 960 ? Platform.iPhoneRetina : Platform.iPhone;
		}
	}
}
