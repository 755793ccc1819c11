/*
 * Keeps one instance of this object alive across scene loads, activating its listed children
 * first, and destroys every later copy.
 */
using UnityEngine;

public class DontDestroyNetworkManagers : MonoBehaviour 
{
    [SerializeField]
    private GameObject[] childs;
    public static bool isCreated = false;

    void Awake()
    {
        if (!isCreated)
        {
            for (int i = 0; i < childs.Length; i++)
            {
                childs[i].SetActive(true);
            }
            DontDestroyOnLoad(gameObject);
            isCreated = true;
        }
        else
        {
            // A copy from a reloaded scene.
            Destroy(gameObject);
        }
    }
}
