/*
 * Draws a Start button that calls Initiate.Fade with the set scene name, the colour, and 0.5.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class DemoScript : MonoBehaviour {

    public string scene;
    public Color loadToColor = Color.white;

	void OnGUI () {
        if (GUI.Button(new Rect(0, 0, 100, 30), "Start"))
        {
            Initiate.Fade(scene, loadToColor, 0.5f);
        }
	}
}
