/*
 * Static device queries: a low-memory flag, a low-processor check, a small-screen test, and
 * SystemInfo pass-throughs for device ID, OS and model.
 */
using System;
using UnityEngine;

public static class OSUtil
{
	public static bool IsLowMemory {
		get { 
			// Always false, so PreLevelMenu never takes its low-memory loading path.
			return false;
		}
	}
		
	public static bool IsLowProcessor {
		get {		
			if (SystemInfo.deviceModel == "samsung GT-P5113") {
				return true;
			}
				
			return false;
		}
	}
	
	public static bool IsSmallScreen {
		get {
			String model = SystemInfo.deviceModel.ToString();
		 	// Any model with either checked prefix, or any Android device, counts as a small
		 	// screen.
		 	if (model.StartsWith("iPhone") || model.StartsWith("iPod")) {
				return true;
			}
			if (Application.platform == RuntimePlatform.Android) {
				return true;	
			}

			return false;
		}
	}

	public static string DeviceID {
		get {
			return SystemInfo.deviceUniqueIdentifier;
		}
	}
	
	public static string DeviceOS {
		get {
			return SystemInfo.operatingSystem;
		}
	}
	
	public static string DeviceModel {
		get {
			return SystemInfo.deviceModel;
		}
	}
}
