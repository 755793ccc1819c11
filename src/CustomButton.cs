/*
 * Button wrapper that disables clicks and fades its text to half opacity when off.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomButton : MonoBehaviour
{
    [SerializeField]
    private bool isEnabled;

    [SerializeField]
    private Button button;
    [SerializeField]
    private CanvasGroup textGroup;

    private void Awake()
    {
        // Applies the inspector-set state at startup.
        SetEnabled(isEnabled);
    }

    public void SetEnabled(bool state)
    {
        button.interactable = state;
        textGroup.alpha = state ? 1 : 0.5f;
        isEnabled = state;
    }
}
