/*
 * Reloads the active scene on start and sets time back to normal speed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonRestart : MonoBehaviour {

	// Use this for initialization
	void Start () {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        Time.timeScale = 1;
    }
}
