using UnityEngine;

public class FanControl : MonoBehaviour {

	public GameObject target;
	public float targetSpeed;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 v = target.transform.position - transform.position;
		float angle = Mathf.Atan2(v.y , v.x) * Mathf.Rad2Deg;
		Quaternion q = Quaternion.AngleAxis(angle , Vector3.forward);
		// Turns toward the target at most targetSpeed degrees per second instead of snapping.
		transform.rotation = Quaternion.RotateTowards(transform.rotation , q , Time.deltaTime * targetSpeed);
	}
}
