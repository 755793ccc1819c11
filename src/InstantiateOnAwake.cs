/*
 * Spawns one copy of each listed prefab, in order, when this object awakes.
 */
using UnityEngine;

public class InstantiateOnAwake:MonoBehaviour
{
    public GameObject[] objects;

    void Awake()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            Instantiate(objects[i]);
        }
    }
}
