/*
 * Slides the object right from its start by Time.time times scrollSpeed, wrapping every tileSizeZ
 * units.
 */
using UnityEngine;

public class RandomBackground : MonoBehaviour
{

    public float scrollSpeed;
    public float tileSizeZ;
    private Vector2 startPosition;

    // Use this for initialization
    void Start ()
    {
        startPosition = transform.position;
    }
	
	void FixedUpdate ()
    {
        // With speed 2 and tile 10, at 6 seconds the offset is 2.
        float newPosition = Mathf.Repeat(Time.time * scrollSpeed, tileSizeZ);
        transform.position = startPosition + Vector2.right * newPosition;
    }
}
