/*
 * Connects to Photon for the tournament flow lobby of up to eight players and publishes the local
 * player's name, server id, level, ball skin and aim pointer. It then joins either the remembered
 * room or a random room of the same match type. A failed random join creates a new uniquely named
 * room, a failed named join creates that room hidden, and a failed create falls back to joining by
 * name. Players joining or leaving refresh TournamentFlowCanvas. A lost connection or a resume
 * reloads the flow scene, while deliberate disconnects are flagged so they do not.
 */
using UnityEngine;
using System.Collections;

public class TournamentFlowConnectionManager : MonoBehaviour
{
    /// <summary>
    /// Used both as the room capacity and as the expected size passed to JoinRandomRoom.
    /// </summary>
    public const int maxPlayers = 8;
    private const string tournamentTypeKey = "tfti";
    private bool tryingToConnect;
    private float reconnectTimeLimit = 0.5f;
    private float lastConnectTime;
    private bool wasDisconnectedManually;

    void Start()
    {
        StartConnect();
    }

    void OnEnable()
    {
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
        tryingToConnect = true;
        lastConnectTime = reconnectTimeLimit;
        PhotonNetwork.ConnectUsingSettings(10 + "." + Application.loadedLevelName);

        ConnectingCanvas.Instance.ShowCanvas(true);
        ConnectingCanvas.Instance.EditText(ConnectingCanvas.TextType.connecting);
    }

    void Update()
    {
        // Same countdown as on the match screen: 0.5 s offline after an attempt ends, then the
        // flow scene reloads.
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
        Application.LoadLevel(SceneInfo.TournamentFlowSceneIndex);
    }

    RoomOptions GetRoomOptions()
    {
        RoomOptions roomTemplate = new RoomOptions()
        {
            customRoomPropertiesForLobby = new string[] { tournamentTypeKey },
            customRoomProperties = GetTournamentFlowHastable(),
            maxPlayers = maxPlayers,
        };

        return roomTemplate;
    }

    ExitGames.Client.Photon.Hashtable GetTournamentFlowHastable()
    {
        ExitGames.Client.Photon.Hashtable myCustomProperties = new ExitGames.Client.Photon.Hashtable();

        myCustomProperties.Add(tournamentTypeKey, MatchInfo.LastMatchTypeId);

        return myCustomProperties;
    }

    virtual public void OnConnectedToMaster()
    {
        // Player properties are set before any join, so other players see them as soon as this
        // client enters.
        tryingToConnect = false;
        PhotonNetwork.player.name = UserInfo.UserName;
        PhotonNetwork.player.SetServerId(UserInfo.ID);
        PhotonNetwork.player.SetLevel(UserInfo.PlayerData.level);
        PhotonNetwork.player.SetBallSkinId(UserInfo.CurrentBallSkin);
        PhotonNetwork.player.SetAimPointerId(UserInfo.CurrentAimPointer);

        // A remembered room name means rejoining a known room. Otherwise matchmaking filters on
        // the match type stored under "tfti".
        if (string.IsNullOrEmpty(MatchInfo.LastTournamentFlowRoomName) == false)
        {
            PhotonNetwork.JoinRoom(MatchInfo.LastTournamentFlowRoomName);
        }
        else
        {
            PhotonNetwork.JoinRandomRoom(GetTournamentFlowHastable(), maxPlayers);
        }

        ConnectingCanvas.Instance.EditText(ConnectingCanvas.TextType.searchingRoom);
    }

    virtual public void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        tryingToConnect = false;
    }

    public void OnJoinedRoom()
    {
        Debug.Log("OnJoinedRoom");

        TournamentFlowCanvas.Instance.UpdatePlayers();
        TournamentFlowCanvas.Instance.JoinedRoom();

        ConnectingCanvas.Instance.ShowCanvas(false);
    }

    virtual public void OnPhotonRandomJoinFailed()
    {
        Debug.Log("OnPhotonRandomJoinFailed");
        //No open games - heading to CreateRoomMethod
        ConnectingCanvas.Instance.EditText(ConnectingCanvas.TextType.joinRandomFailed);

        // The integer Random.Range returns 0 to 99998, and the match type id and local time are
        // appended, so clients creating rooms at the same time are unlikely to pick the same name.
        string roomNameWanted = "tf " + Random.Range(0, 99999).ToString() + " " + MatchInfo.LastMatchTypeId + " " + System.DateTime.Now;
        PhotonNetwork.CreateRoom(roomNameWanted, GetRoomOptions(), null);
    }

    virtual public void OnPhotonJoinRoomFailed()
    {
        Debug.Log("OnPhotonJoinRoomFailed");
        RoomOptions roomOptions = GetRoomOptions();
        // Hidden, so random matchmaking skips the recreated room and only clients holding its name
        // can enter.
        roomOptions.isVisible = false;
        PhotonNetwork.CreateRoom(MatchInfo.LastTournamentFlowRoomName, roomOptions, null);
    }

    virtual public void OnPhotonCreateRoomFailed()
    {
        Debug.Log("OnPhotonCreateRoomFailed");
        // Creation fails when the name is taken, for example when another client created the room
        // first, so joining it by name is tried instead.
        PhotonNetwork.JoinRoom(MatchInfo.LastTournamentFlowRoomName);
    }

    void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        TournamentFlowCanvas.Instance.UpdatePlayers();
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        TournamentFlowCanvas.Instance.UpdatePlayers();
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
    }

    void OnDestroy()
    {
        // Flagged first so this disconnect does not reload the scene.
        wasDisconnectedManually = true;
        PhotonNetwork.Disconnect();
    }
}
