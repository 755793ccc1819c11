/*
 * Fills a bar horizontally by setting its right anchor to a fraction clamped to 0–1.
 */
using UnityEngine;

public class BarValue : MonoBehaviour
{
    [SerializeField] private RectTransform barTransform;

    public void SetValue(float value)
    {
        value = Mathf.Clamp01(value);
		barTransform.anchorMax = new Vector2(value, barTransform.anchorMax.y);
    }
}
