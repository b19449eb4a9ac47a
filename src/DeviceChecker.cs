/*
 * Classifies the device by exact screen resolution and logs the match; any other size, including a
 * portrait 768x1024, gives false.
 */
using UnityEngine;

public static class DeviceChecker {
	public static bool IsIpad {
		get{ 
			if ( Screen.width == 1024 && Screen.height == 768 ) {
				Log.i("iPad");
				return true;
			} else if ( Screen.width == 2048 && Screen.height == 1536 ) {
				Log.i("iPad retina");
				return true;
			}
			return false;
		}
	}
	public static bool IsIphone4 {
		get{
			if ( Screen.width == 960 && Screen.height == 640 ) {
				Log.i("iPhone 4");
				return true;
			}
			return false;
		}
	}
}
