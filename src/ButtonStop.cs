using UnityEngine;

public class ButtonStop : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Pauses the game as soon as this object becomes active.
        Time.timeScale = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
