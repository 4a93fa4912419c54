/*
 * Shows a score that rises 15 per scaled second, rounded to a whole number, in the attached Text.
 */
using UnityEngine.UI;
using UnityEngine;

public class Score : MonoBehaviour
{
    private Text text;
    private float score;

    private void Awake()
    {
        text = GetComponent<Text>();
        score = 0;
    }

    void Update ()
    {
        

        score += 15 * Time.deltaTime;
        text.text = score.ToString("0");
    }
}
