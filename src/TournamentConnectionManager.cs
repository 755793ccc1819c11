/*
 * Connects to Photon for one tournament match and joins the room named in MatchInfo.LastRoomName.
 * If joining fails, it creates that room as a hidden two-player room tagged with the match type. A
 * lost connection or a resume from pause reloads the multiplayer scene, while disconnects done on
 * pause or destroy are flagged so OnDisconnectedFromPhoton does not reload. After the room is
 * joined, a 25-second wait runs. If the connecting canvas is not hidden before it ends, two server
 * calls record a win against the absent opponent and the tournament moves on.
 */
using UnityEngine;
using System.Collections;

public class TournamentConnectionManager : Photon.MonoBehaviour
{
    public static System.Action onPhotonJoinedRoom;
    private const string matchTypeIdKey = "tmti";
    private bool tryingToConnect;
    /// <summary>
    /// Seconds Update waits, once a connect attempt has ended offline, before reloading the scene.
    /// lastConnectTime counts down from this value.
    /// </summary>
    private float reconnectTimeLimit = 0.5f;
    private float lastConnectTime;
    private float timerAfterJoin;
    /// <summary>
    /// Seconds to wait for the opponent after joining. While timerAfterJoin is above zero, the wait
    /// is running.
    /// </summary>
    private float timerAfterJoinLimit = 25f;
    /// <summary>
    /// Set before deliberate disconnects so OnDisconnectedFromPhoton can tell them apart from lost
    /// connections.
    /// </summary>
    private bool wasDisconnectedManually;

    // Use this for initialization
    void Start()
    {
        StartConnect();
    }

    void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable, so only an enabled instance stops its wait
        // when the canvas hides.
        ConnectingCanvas.onCanvasHidden += ConnectionCanvasHidden;
        wasDisconnectedManually = false;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            wasDisconnectedManually = true;
            PhotonNetwork.Disconnect();
        }
        else
        {
            Reconnect();
        }
    }

    private void StartConnect()
    {
        // While tryingToConnect is true, Update does not count down, so a connect in progress is
        // not cut short.
        tryingToConnect = true;
        lastConnectTime = reconnectTimeLimit;
        // The game version is "10." plus the scene name, so Photon keeps clients in different
        // scenes apart.
        PhotonNetwork.ConnectUsingSettings(10 + "." + Application.loadedLevelName);

        ConnectingCanvas.Instance.ShowCanvas(true);
        ConnectingCanvas.Instance.EditText(ConnectingCanvas.TextType.connecting);
    }

    void Update()
    {
        // Counts down only after an attempt has ended (join issued or connect failed) and the
        // client is offline. For example, with 0.5 s at 60 fps, about 30 frames pass before
        // Reconnect.
        if (tryingToConnect == false && PhotonNetwork.connected == false)
        {
            if (lastConnectTime > 0)
            {
                lastConnectTime -= Time.deltaTime;
            }
            else
            {
                Reconnect();
            }
        }

        if (timerAfterJoin > 0)
        {
            timerAfterJoin -= Time.deltaTime;

            // Fires once, because the value crosses from above zero to zero or below within one
            // frame, and later frames skip this block.
            if (timerAfterJoin <= 0)
            {
                WinGameBecauseOpponentWasNotConnected();
            }
        }
    }

    public void OnDisconnectedFromPhoton()
    {
        if (wasDisconnectedManually == false)
        {
            Reconnect();
        }
    }

    private void Reconnect()
    {
        tryingToConnect = true;
        // Reconnecting reloads the scene rather than reconnecting in place.
        Application.LoadLevel(SceneInfo.GameMultiplayerSceneIndex);
    }

    RoomOptions GetRoomOptions()
    {
        // Being hidden, the room can only be entered by its exact name. The match type id is
        // exposed to the lobby under "tmti".
        RoomOptions roomTemplate = new RoomOptions()
        {
            customRoomPropertiesForLobby = new string[] { matchTypeIdKey },
            customRoomProperties = GetTournamentHastable(),
            isVisible = false,
            maxPlayers = 2
        };

        return roomTemplate;
    }

    ExitGames.Client.Photon.Hashtable GetTournamentHastable()
    {
        ExitGames.Client.Photon.Hashtable myCustomProperties = new ExitGames.Client.Photon.Hashtable();

        myCustomProperties.Add(matchTypeIdKey, MatchInfo.LastMatchTypeId);

        return myCustomProperties;
    }

    virtual public void OnConnectedToMaster()
    {
        JoinRoom();
    }

    void JoinRoom()
    {
        // Cleared here so that if the connection drops after the join is issued, Update's
        // countdown can trigger a reload.
        tryingToConnect = false;
        PhotonNetwork.JoinRoom(MatchInfo.LastRoomName);

        ConnectingCanvas.Instance.EditText(ConnectingCanvas.TextType.searchingRoom);
    }

    virtual public void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        tryingToConnect = false;
    }

    public void OnJoinedRoom()
    {
        if (onPhotonJoinedRoom != null)
        {
            onPhotonJoinedRoom();
        }

        ConnectingCanvas.Instance.EditText(ConnectingCanvas.TextType.waitingForOpponent);
        // The opponent wait starts here. ConnectionCanvasHidden stops it once the connecting
        // canvas is hidden.
        StartTournamentTimer(true);
    }

    public void StartTournamentTimer(bool state)
    {
        if (state)
        {
            timerAfterJoin = timerAfterJoinLimit;
        }
        else
        {
            timerAfterJoin = 0f;
        }
    }

    void ConnectionCanvasHidden()
    {
        StartTournamentTimer(false);
    }

    private void WinGameBecauseOpponentWasNotConnected()
    {
        // The win is recorded in two steps: first the match with the absent opponent is started on
        // the server, then the result is saved. A non-zero error code from either call sends the
        // player to the main menu.
        NetworkCommunicator.Instance.StartTournamentMatch(UserInfo.ID, MatchInfo.LastTournamentOpponentId, (int errorId) =>
        {
            if (errorId == 0)
            {
                NetworkCommunicator.Instance.SaveMatchResult(UserInfo.ID, MatchWinningLogic.GetDescription(true, MatchWinningLogic.WinReason.lostOpponentForTournament), (int saveError) =>
                {
                    if (saveError == 0)
                    {
                        // Advances the stage. Reaching the winner stage shows the winner canvas;
                        // otherwise the flow scene reloads with the lost-opponent flag set.
                        MatchInfo.LastTournamentStage += 1;

                        if (MatchInfo.LastTournamentStage == MatchInfo.TournamentStage.winner)
                        {
                            ConnectingCanvas.Instance.ShowCanvas(false);

                            TournamentWinnerCanvas.Instance.SetTournamentWinner(MatchWinningLogic.WinReason.lostOpponentForTournament);
                        }
                        else
                        {
                            MatchInfo.LastTournamentOpponentWasLost = true;
                            Application.LoadLevel(SceneInfo.TournamentFlowSceneIndex);
                        }
                    }
                    else
                    {
                        GoHomeAfterExceptionalError();
                    }
                });
            }
            else
            {
                GoHomeAfterExceptionalError();
            }
        });
    }

    /// <summary>
    /// Joining by name failed, so this client creates the room under the same name. If that also
    /// fails, OnPhotonCreateRoomFailed tries to join again, so the two calls can alternate.
    /// </summary>
    virtual public void OnPhotonJoinRoomFailed()
    {
        ConnectingCanvas.Instance.EditText(ConnectingCanvas.TextType.joinFailed);
        PhotonNetwork.CreateRoom(MatchInfo.LastRoomName, GetRoomOptions(), null);
    }

    virtual public void OnPhotonCreateRoomFailed()
    {
        JoinRoom();
    }

    void GoHomeAfterExceptionalError()
    {
        Debug.LogError("GoHomeAfterExceptionalError");
        Application.LoadLevel(SceneInfo.MainMenuSceneIndex);
    }

    void OnDisable()
    {
        ConnectingCanvas.onCanvasHidden -= ConnectionCanvasHidden;
    }

    void OnDestroy()
    {
        // Flagged first so the disconnect below does not trigger a scene reload.
        wasDisconnectedManually = true;
        PhotonNetwork.Disconnect();
    }
}
