/*
 * Shows the same string in two stacked labels so they always match.
 */
using UnityEngine;
using TMPro;

public class DoubleText : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI mainText;
    [SerializeField]
    private TextMeshProUGUI backgroundText;

    public string text
    {
        get
        {
            // Reads only the main label, since setting the text updates both labels together.
            return mainText.text;
        }
        set
        {
            mainText.text = value;
            backgroundText.text = value;
        }
    }
}
