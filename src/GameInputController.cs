/*
 * Base for per-frame input handlers: Update runs the overridable ControllerUpdate only while input
 * is enabled, it is the local player's turn and a match is running.
 */
using UnityEngine;

public class GameInputController : MonoBehaviour
{
    public static bool IsEnabled;

    protected bool canWork
    {
        get
        {
            return IsEnabled && MatchManager.ItIsMyTurn && MatchManager.MatchIsPlayed;
        }
    }

    public void Update()
    {
        if (canWork)
        {
            ControllerUpdate();
        }
    }

    public virtual void ControllerUpdate()
    {
    }
}
