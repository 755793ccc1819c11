/*
 * Booster selection tile that reports its booster type to the selection canvas and dims its
 * outline when unselected or disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseBoosterButton : MonoBehaviour
{
    public BoostersInfo.BoosterType boosterType;

    [SerializeField] private Image backgroundOutline;
    [SerializeField] private Button button;

    public void ChooseBoosterPressed()
    {
        ChooseBoosterCanvas.Instance.SelectBooster(boosterType);
    }

    public void SetSelected(bool state)
    {
        Color backgroundColor = backgroundOutline.color;
        // Only alpha changes, so the outline keeps its colour; 0.15 leaves it faintly visible.
        backgroundColor.a = state ? 1 : 0.15f;
        backgroundOutline.color = backgroundColor;
    }

    public void SetEnabled(bool state)
    {
        Color backgroundColor = backgroundOutline.color;
        backgroundColor.a = state ? 1 : 0.15f;
        backgroundOutline.color = backgroundColor;
        // Unlike SetSelected, this also blocks clicks.
        button.interactable = state;
    }
}
