/*
 * Reloads the preloader scene when the app resumes after more than 30 seconds paused, if an
 * instance has awoken.
 */
using UnityEngine;

public class MenuReloginByTime : MonoBehaviour
{

    private static double pauseTime = 0;
    public static bool isWorking = false;

    #region private void functions

    void Awake()
    {
        isWorking = true;
    }
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            if (isWorking)
            {
                pauseTime = Time.realtimeSinceStartup;
            }
            else
            {
                // Zero marks no recorded pause, so the next resume skips the reload.
                pauseTime = 0d;
            }
        }
        else
        {
            // Paused at 100 s and resumed at 131 s gives 31 > 30, so the reload runs.
            if (Time.realtimeSinceStartup - pauseTime > 30 && pauseTime != 0)
            {
                ReloginPlayer();
            }
        }
    }
    private void ReloginPlayer()
    {
        Application.LoadLevel(SceneInfo.PreloaderSceneIndex);
    }

    #endregion
}
