/*
 * In-match booster button that toggles its booster and fades out when it can't be used. Stop-ball
 * and speed-boost buttons are checked every frame and are usable only once the player's own ball
 * has been shot on their turn. The chip-ball button is refreshed only when the turn changes,
 * through an event subscribed while enabled.
 */
using UnityEngine;

public class InGameBoosterButton : MonoBehaviour
{
    public BoostersInfo.BoosterType boosterType;

    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private HitButton hitButton;

    private bool isSelected;

    private void Awake()
    {
        SetSelectedState(false);
    }

    private void OnEnable()
    {
        MatchManager.onTurnChanged += TurnWasChanged;
    }

    private void Update()
    {
        if (boosterType == BoostersInfo.BoosterType.stopBall ||
            boosterType == BoostersInfo.BoosterType.speedBoost)
        {
            // Because of the short-circuit, the ball is read only on the player's own turn.
            SetButtonInteractable(MatchManager.ItIsMyTurn && BallsManager.MyBall.isShooted);
        }
    }

    public void TriggerBooster()
    {
        // Selection flips on each press; only the chip booster passes this state on, while the
        // other two just fire their activation.
        SetSelectedState(!isSelected);

        switch (boosterType)
        {
            case BoostersInfo.BoosterType.chipBall:
                hitButton.SetChipActive(isSelected);
                break;

            case BoostersInfo.BoosterType.stopBall:
                BallsManager.MyBall.ActivateStopBallBooster();
                break;

            case BoostersInfo.BoosterType.speedBoost:
                BallsManager.MyBall.ActivateSpeedUpBooster();
                break;
        }
    }

    public void SetButtonActive(bool state)
    {
        gameObject.SetActive(state);
    }

    private void TurnWasChanged()
    {
        if (boosterType == BoostersInfo.BoosterType.chipBall)
        {
            // Chip shots are set up before the shot, so this button only depends on whose turn it
            // is.
            SetButtonInteractable(MatchManager.ItIsMyTurn);
        }
    }

    private void SetButtonInteractable(bool state)
    {
        canvasGroup.interactable = state;
        // Half alpha shows the unavailable state.
        canvasGroup.alpha = state ? 1 : 0.5f;
    }

    private void SetSelectedState(bool state)
    {
        isSelected = state;
    }

    private void OnDisable()
    {
        MatchManager.onTurnChanged -= TurnWasChanged;
    }
}
