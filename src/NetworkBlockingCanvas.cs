/*
 * Shows and hides a blocking panel with a connection warning and dialogue. Cancel refreshes failed
 * network commands and returns to the preloader or main menu; retry resends them unless a finished
 * multiplayer game is loaded, which returns to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetworkBlockingCanvas : MonoBehaviour 
{

    [SerializeField] GameObject blocker;
    [SerializeField] GameObject connectionWarning;
    [SerializeField] GameObject connectionDialogue;

    public bool warningIsShown
    {
        get
        {
            return connectionWarning.activeSelf;
        }
    }

    public bool dialogueIsShown
    {
        get
        {
            return connectionDialogue.activeSelf;
        }
    }

    bool weAreInGameButItIsFinished
    {
        get 
        { 
            // True only in the multiplayer game scene once MatchManager reports no match in play.
            return (Application.loadedLevel == SceneInfo.GameMultiplayerSceneIndex || Application.loadedLevel == SceneInfo.GameMultiplayerSceneIndex) && !MatchManager.MatchIsPlayed;
        }
    }

    public void ActivateBlocker(bool state)
    {
        // Turning the blocker on or off always clears both messages.
        blocker.SetActive(state);
        connectionDialogue.SetActive(false);
        connectionWarning.SetActive(false);  
    }

    public void ActivateDialogue(bool state)
    {
        connectionDialogue.SetActive(state);
    }

    public void ActivateWarning(bool state)
    {
        connectionWarning.SetActive(state);
    }

    public void CancelPressed()
    {
        ActivateBlocker(false);

        NetworkCommunicator.Instance.RefreshFailedCommands();

        // Cancelling in the preloader reloads it; from any other scene it goes to the main menu.
        if (Application.loadedLevel == SceneInfo.PreloaderSceneIndex)
        {
            Application.LoadLevel(SceneInfo.PreloaderSceneIndex);
        }
        else
        {
            Application.LoadLevel(SceneInfo.MainMenuSceneIndex);
        }
    }

    public void RetryPressed()
    {
        ActivateBlocker(false);
        if (weAreInGameButItIsFinished)
        {
            Application.LoadLevel(SceneInfo.MainMenuSceneIndex);
        }
        else
        {
            NetworkCommunicator.Instance.RetryFailedCommands();
        }
    }
}
