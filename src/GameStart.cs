using UnityEngine;

public class GameStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Freezes time when the scene loads, so play waits until something resets timeScale.
        Time.timeScale = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
