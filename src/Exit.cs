using UnityEngine;

public class Exit : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Quits as soon as this object becomes active; in the editor nothing happens.
        Application.Quit();
    }

    // Update is called once per frame
    void Update () {
		
	}
}
