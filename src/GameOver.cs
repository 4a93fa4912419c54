using UnityEngine;

public class GameOver : MonoBehaviour {
	public GameObject button;
	public GameObject player;

	/// <summary>
	/// Any collider entering this trigger ends the run, muting the car's sounds and showing the
	/// restart button.
	/// </summary>
	void OnTriggerEnter2D(Collider2D collision)
	{
		player.GetComponent<CarControl>().standby.volume = 0f;
		player.GetComponent<CarControl>().breaking.volume = 0f;
		player.GetComponent<CarControl>().wind.volume = 0f;
		player.GetComponent<CarControl>().start = false;
		button.SetActive(true);
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
