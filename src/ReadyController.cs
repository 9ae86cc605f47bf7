/*
 * Turns on the fade object on Start, then loads the "Main" scene.
 */
using UnityEngine;

public class ReadyController : MonoBehaviour {
	public GameObject fade;

	private void Start() {
		fade.SetActive (true);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
	}
}
