/*
 * Scrolls a tree left at speed units per second. Once its x passes the negative of its start x, it
 * jumps back to the start and shows a random sprite.
 */
using UnityEngine;

public class RandomTree : MonoBehaviour
{
    public Sprite[] trees = new Sprite[2];
    private Vector3 startPOS;

    public float speed;
    public SpriteRenderer treeRenderer;

    // Use this for initialization
    void Start ()
    {
        startPOS = transform.position;

        ChangeTree();
    }
	
	// Update is called once per frame
	void Update ()
    {
        transform.Translate(new Vector3(-1, 0, 0) * speed * Time.deltaTime);

        // With a start x of 12, the reset happens past -12.
        if (transform.position.x < -startPOS.x)
        {
            transform.position = startPOS;
            ChangeTree();
        }
    }

    void ChangeTree()
    {
        treeRenderer.sprite = trees[Random.Range(0, trees.Length)];
    }
}
