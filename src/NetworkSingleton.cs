/*
 * Gives NetworkSingleton components one shared ID and keeps the surviving instances across scene
 * loads. With no ID yet, Awake only generates one; once an ID exists, an instance destroys itself
 * if another NetworkSingleton exists, and otherwise joins PersistentNetObjects and survives scene
 * loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Very simple class that will be used to store network identifiers.
/// </summary>
public class NetworkSingleton : MonoBehaviour
{
    [SerializeField]
    private static string MyID;


    public string myID
    {
        get => MyID;
        set => MyID = value;
    }

    public static List<NetworkSingleton> PersistentNetObjects { get; private set; } = new List<NetworkSingleton>();


    private void Awake()
    {
        if (string.IsNullOrEmpty(MyID))
        {
            Debug.Log("No ID found, assigning one");
            SetMySingletonID();
        }
        else
        {
            Debug.Log("NetworkSingleton Has an ID");
            NetworkSingleton[] FoundNetObjects = FindObjectsOfType<NetworkSingleton>();
            for (int x = 0; x < FoundNetObjects.Length; x++)
            {
                // myID reads the static field, so both sides always hold the same ID and any other
                // instance found counts as a match.
                if (FoundNetObjects[x] != this && FoundNetObjects[x].myID == myID)
                {
                    // Another instance holds the ID: this copy is destroyed and not kept.
                    Destroy(this.gameObject);
                    return;
                }
            }
            
            PersistentNetObjects.Add(this);
            DontDestroyOnLoad(this.gameObject);
        }
    }

    void SetMySingletonID()
    {
        string tempID = "";
        // The int overload of Random.Range excludes its maximum, so this yields 0 to 9998 and the
        // letter index below yields 1 to 22.
        int tempRandomNumber = UnityEngine.Random.Range(0, 9999);
        int TempRandomLetter = 0;
        int IDLetterCount = 4;
        String[] Alphabet = "A,B,C,D,E,F,G,H,I,J,K,L,M,N,O,P,Q,R,S,T,U,V,W,U,X,Y,Z".Split(',');
        for (int i = 0; i < IDLetterCount; i++)
        {
            TempRandomLetter = UnityEngine.Random.Range(1, 23);
            tempID += Alphabet[TempRandomLetter];
            
            Debug.Log("I've set an ID");
        }

        // The number is not zero padded, so the letters KDPB with the number 42 give KDPB42.
        MyID = tempID + tempRandomNumber.ToString();
    }
}
