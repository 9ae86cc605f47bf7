/*
 * Stand-ins for the device's vibrator (VibrationManager) and the scene fade package (Initiate),
 * not the real ones: the vibrator keeps the last length asked for and writes it to the console;
 * the fade waits, then loads the named scene through SceneManager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class VibrationManager
{
    public static long lastMilliseconds;

    public static void Vibrate(long milliseconds) { lastMilliseconds = milliseconds; System.Console.WriteLine("vibrate {0} ms", milliseconds); }
}

public class Initiate : MonoBehaviour
{
    public static void Fade(string scene, Color color, float time)
    {
        var fader = new GameObject("Fader").AddComponent<Initiate>();
        fader.StartCoroutine(fader.LoadAfter(scene, time));
    }

    IEnumerator LoadAfter(string scene, float time)
    {
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene(scene);
    }
}
