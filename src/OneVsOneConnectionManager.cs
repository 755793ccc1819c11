/*
 * Keeps a Photon connection alive for a one-vs-one match and routes the player into a room. Start
 * connects with a version string built from the loaded scene's name. On reaching the master
 * server, it joins the remembered room name, or a random room filtered by match type, and creates
 * a room when the random join fails. Unplanned disconnects and resuming from pause reload the
 * multiplayer scene. The tryingToConnect and lastConnectTime fields gate the retry in Update, and
 * wasDisconnectedManually suppresses reconnects after pausing or destruction.
 */
using UnityEngine;
using System.Collections;

using ExitGames.Client;
using ExitGames.Client.Photon;

public class OneVsOneConnectionManager : Photon.MonoBehaviour
{
    private float reconnectTimeLimit = 0.5f;
    //World matchmaking
    private const string matchTypeIdKey = "mti";

    private bool tryingToConnect;
    private float lastConnectTime;
    /// <summary>
    /// Set before a deliberate Disconnect so that OnDisconnectedFromPhoton does not reload the
    /// scene; cleared in OnEnable.
    /// </summary>
    private bool wasDisconnectedManually;

    public static System.Action onPhotonJoinedRoom;

    // Use this for initialization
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

    void StartConnect()
    {
        tryingToConnect = true;
        // Resets the countdown, so a later failed connect waits the full 0.5 seconds in Update
        // before Reconnect runs.
        lastConnectTime = reconnectTimeLimit;
        // Photon only matches clients with the same version string, so clients in differently
        // named scenes never meet.
        PhotonNetwork.ConnectUsingSettings(10 + "." + Application.loadedLevelName);
        ConnectingCanvas.Instance.ShowCanvas(true);
        ConnectingCanvas.Instance.EditText(ConnectingCanvas.TextType.connecting);
    }

    void Update()
    {
        // Only counts down after OnFailedToConnectToPhoton clears tryingToConnect while still
        // offline; at 60 frames per second, 0.5 seconds lasts about 30 frames.
        if (!tryingToConnect && !PhotonNetwork.connected)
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
        if (!wasDisconnectedManually)
        {
            Reconnect();
        }
    }
    void Reconnect()
    {
        tryingToConnect = true;
        // Setting tryingToConnect first keeps Update from calling this again while the scene
        // reloads.
        Application.LoadLevel(SceneInfo.GameMultiplayerSceneIndex);
    }

    private RoomOptions GetRoomOptions(bool isVisible)
    {
        RoomOptions options = new RoomOptions()
        {
            customRoomPropertiesForLobby = new string[] { matchTypeIdKey },
            customRoomProperties = GetOneVsOneHastable(),
            maxPlayers = 2,
            isVisible = isVisible
        };

        return options;
    }

    private ExitGames.Client.Photon.Hashtable GetOneVsOneHastable()
    {
        ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable();
        // The same table is the random-join filter and the room property, so players only meet
        // rooms of their own match type.
        hash.Add(matchTypeIdKey, MatchInfo.LastMatchTypeId);

        return hash;
    }

    public virtual void OnConnectedToMaster()
    {
        tryingToConnect = false;

        PhotonNetwork.player.SetBallSkinId(UserInfo.CurrentBallSkin);
        PhotonNetwork.player.SetAimPointerId(UserInfo.CurrentAimPointer);

        // A stored room name wins, as when rejoining after a reload; other multiplayer types
        // without a name start no join here.
        if (!string.IsNullOrEmpty(MatchInfo.LastRoomName))
        {
            PhotonNetwork.JoinRoom(MatchInfo.LastRoomName);
        }
        else
            if (MatchInfo.LastMultiplayerType == MatchInfo.MultiplayerType.oneVsOne)
            {
                PhotonNetwork.JoinRandomRoom(GetOneVsOneHastable(), 2);
            }

        ConnectingCanvas.Instance.EditText(ConnectingCanvas.TextType.searchingRoom);
    }

    public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        tryingToConnect = false;
    }

    public void OnJoinedRoom()
    {
        if (onPhotonJoinedRoom != null)
        {
            onPhotonJoinedRoom();
        }

        // Stored so that, after a reload, OnConnectedToMaster rejoins this same room.
        MatchInfo.LastRoomName = PhotonNetwork.room.name;

        ConnectingCanvas.Instance.EditText(ConnectingCanvas.TextType.waitingForOpponent);
    }

    public virtual void OnPhotonRandomJoinFailed()
    {
        ConnectingCanvas.Instance.EditText(ConnectingCanvas.TextType.joinRandomFailed);
        // The random number and time make name clashes unlikely; if creation still fails,
        // OnPhotonCreateRoomFailed joins that name instead.
        string roomName = "1v1 " + Random.Range(0, 99999) + " " + MatchInfo.LastMatchTypeId + " " + System.DateTime.Now.ToString();
        MatchInfo.LastRoomName = roomName;
        PhotonNetwork.CreateRoom(roomName, GetRoomOptions(true), null);
    }

    /// <summary>Called when a previous OpJoinRoom call failed on the server.</summary>
    public virtual void OnPhotonJoinRoomFailed()
    {
        if (RestartMatchLogic.RestartIsStarted)
        {
            // During a restart, the room is recreated under the same name but hidden from the
            // lobby.
            PhotonNetwork.CreateRoom(MatchInfo.LastRoomName, GetRoomOptions(false), null);
        }
        else
            Application.LoadLevel(SceneInfo.MainMenuSceneIndex);
    }

    public virtual void OnPhotonCreateRoomFailed()
    {
        PhotonNetwork.JoinRoom(MatchInfo.LastRoomName);
    }

    void OnDestroy()
    {
        // Flag before Disconnect so the disconnect callback skips Reconnect.
        wasDisconnectedManually = true;
        PhotonNetwork.Disconnect();
    }
}
