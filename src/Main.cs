/*
 * Instantiates the GameManager prefab from Resources when this object wakes.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
    private void Awake()
    {
        Instantiate(Resources.Load("Prefabs/GameManager"));
    }
}
