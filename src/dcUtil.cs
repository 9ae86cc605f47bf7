/*
 * Holds small shared helpers on a scene singleton: delayed callbacks run as coroutines on this
 * object, a parsed iOS version, and a vibration wrapper gated by the player's setting. The Log
 * overloads have empty bodies, so calls to them have no effect.
 */
using UnityEngine;
using System.Collections;
using System;

public class dcUtil : MonoSingleton<dcUtil> {

    public static void Log(string msg)
    {
    }
    
    public static void Log(int number)
    {
    }

    public void DelayCallback(System.Action callback, float delay)
    {
        StartCoroutine(OnDelayCallback(callback, delay));
    }

    IEnumerator  OnDelayCallback(System.Action callback, float delay)
    {
        // WaitForSeconds uses scaled time, and the coroutine stops if this object is disabled or
        // destroyed.
        yield return new WaitForSeconds(delay);
        if (callback != null)
        {
            callback();
        }

    }
    public float iOSVersion
    {

        get
        {
            //System version
            float fOSVersion = -1f;
            string osVersion = SystemInfo.operatingSystem;

            Log("osVersion = " + osVersion);

            // Returns -1 for any system string that does not begin with "iOS ".
            if (osVersion.StartsWith("iOS ") == false)
                return -1f;

            osVersion = osVersion.Replace("iOS ", string.Empty);

            string[] word = osVersion.Split('.');

            Log(word[0]);
            if (word.Length > 1)
                Log(word[1]);
            if (word.Length > 2)
                Log(word[2]);
            if (word.Length > 0)
            {
                // Combines major and minor as tenths: "iOS 9.3.5" becomes 9 + 3 × 0.1 = 9.3, and
                // the patch part is ignored.
                fOSVersion = float.Parse(word[0]);
            }
            if (word.Length > 1)
            {
                fOSVersion += float.Parse(word[1]) * 0.1f;
            }

            Log("osVersion = " + fOSVersion);

            return fOSVersion;
        }
    }
    public static void Vibrate(VibrateLevel level)
    {
		// Nothing vibrates when the player has vibration switched off; each level maps to a fixed
		// value passed to VibrationManager.Vibrate.
		if (GameInfo.Instance.UseVibrate == false)
			return;

        switch(level)
        {
            case VibrateLevel.Light:
				VibrationManager.Vibrate(15);
                break;
            case VibrateLevel.Medium:
				VibrationManager.Vibrate(40);
                break;
            case VibrateLevel.Heavy:
				VibrationManager.Vibrate(90);
                break;
        }
    }
}
