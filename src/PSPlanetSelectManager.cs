using UnityEngine;
using UnityEngine.SceneManagement;
using MLAPI.Messaging;
using MLAPI.NetworkVariable;
using MLAPI.NetworkVariable.Collections;

/// <summary>
/// Start and Update are empty; the component adds no behaviour.
/// </summary>
public class PSPlanetSelectManager : MonoBehaviour
{
    // Start is called before the first frame update
    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
