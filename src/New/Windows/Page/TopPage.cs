/*
 * Marks each object in dontDestroyThem to survive scene loads once this component starts.
 */
using UnityEngine;
using DataBase;

public class TopPage : MonoBehaviour
{
    public GameObject[] dontDestroyThem;
    private void Start()
    {
        foreach (GameObject obj in dontDestroyThem)
        {
            DontDestroyOnLoad(obj);
        }
    }
}
