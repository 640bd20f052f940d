/*
 * Loads saved level progress into the GameData static instance as this component awakes.
 */
using UnityEngine;


public class DataLoader : MonoBehaviour
{
    private void Awake()
    {
        GameData.LoadDataFromXML();
    }
}
