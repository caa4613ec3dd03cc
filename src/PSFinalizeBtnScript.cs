using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Start and Update are empty; the component adds no behaviour.
/// </summary>
public class PSFinalizeBtnScript : MonoBehaviour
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
