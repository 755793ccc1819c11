/*
 * Keeps a tournament match clock shared by both clients. StartTimer writes the current Photon
 * server time into the room property "ttime", and each client that receives the change takes it as
 * the start time. Update then works out elapsed seconds from server time and shows what remains of
 * the 360-second limit. When time runs out, the master client raises onTimeIsOver. StartTimer is
 * retried every frame while it cannot run, and a new master client runs it if the property was
 * never set.
 */
using UnityEngine;
using System.Collections;

public class TournamentMatchTimer : MonoBehaviour
{
    public static System.Action onTimeIsOver;
    public static double time;
    private const string tournamentTimeKey = "ttime";
    private double timeLimit = 360;//360 seconds - 6 minutes
    private double startTime;
    private static bool shouldTryToStartTimerAgain;
    private static bool timerWasStarted;
    private double oldTime;
    public bool timerCanBeUsed { get { return timerWasStarted; } }

    void Awake()
    {
        shouldTryToStartTimerAgain = false;
        timerWasStarted = false;
        time = 0;
        oldTime = 0;
    }

    public static void StartTimer()
    {
        if (MatchInfo.LastMultiplayerType != MatchInfo.MultiplayerType.tournament)
            return;

        // Stays false until the property change comes back, so Update hides the timer until then.
        timerWasStarted = false;

        // Server time reads 0 before it is synced, so Update calls StartTimer again on the next
        // frame.
        if (PhotonNetwork.time == 0 || PhotonNetwork.connected == false)
        {
            shouldTryToStartTimerAgain = true;
        }
        else
        {
            shouldTryToStartTimerAgain = false;
            var myCustomProperties = new ExitGames.Client.Photon.Hashtable();
            myCustomProperties[tournamentTimeKey] = PhotonNetwork.time;
            PhotonNetwork.room.SetCustomProperties(myCustomProperties);

            time = 0;
        }
    }

    public void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
    {
        if (propertiesThatChanged.ContainsKey(tournamentTimeKey))
        {
            startTime = (double)propertiesThatChanged[tournamentTimeKey];

            timerWasStarted = true;
        }
    }

    public void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        if (PhotonNetwork.room.customProperties.ContainsKey(tournamentTimeKey) == false)
        {
            StartTimer();
        }
    }

    void Update()
    {
        if (shouldTryToStartTimerAgain)
        {
            StartTimer();
            return;
        }

        if (timerCanBeUsed)
        {
            // Server time advances in steps. When a new reading arrives it replaces the elapsed
            // time; between readings, the frame delta is added. For example, start 100 and server
            // 130 give 30 s elapsed and 330 s remaining.
            if (oldTime != (PhotonNetwork.time - startTime))
            {
                time = (PhotonNetwork.time - startTime);
                oldTime = time;
            }
            else
            {
                time += Time.deltaTime;
            }

            var timeRemain = (timeLimit - time);

            InGameCanvas.Instance.UpdateTournamentTimer(true, timeRemain);
            if (timeRemain <= 0)
            {
                // Cleared so the event fires only once; on later frames the timer is shown as off.
                timerWasStarted = false;

                if (PhotonNetwork.isMasterClient && onTimeIsOver != null)
                {
                    onTimeIsOver();
                }
            }
        }
        else
        {
            InGameCanvas.Instance.UpdateTournamentTimer(false, 0);
        }
    }
}
