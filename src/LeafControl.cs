using UnityEngine;

public class LeafControl : MonoBehaviour {
	public Sprite[] leafs = new Sprite[5];
	public float speeds;
	public SpriteRenderer leafRenderer;

	// Use this for initialization
	void Start () {
		leafRenderer.sprite = leafs[Random.Range(0, leafs.Length)];
		// The int overload yields a whole rotation speed from 20 to 34 degrees per second.
		speeds = Random.Range(20 , 35);
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(Vector3.forward * speeds * Time.deltaTime);
	}
}
