/*
 * When pressed, moves the player's parent object into the SCOLoadScreen scene; nothing happens if
 * no object is tagged Player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class ToPlayerBaseButton : MonoBehaviour
{
    [SerializeField]
    private GameObject MyButtonInstance = null;
    // Update is called once per frame

    private void Update()
    {
    }
    public void GoToMyBase() 
    {
        
        Debug.Log("Registered  command");
        GameObject Player = GameObject.FindGameObjectWithTag("Player");
        if (Player != null)
        {

            PlayerInstance playerIns = Player.GetComponent<PlayerInstance>();
            GameObject PlayerParent = playerIns.myEparent;

            // MoveGameObjectToScene needs a root object and a loaded scene named SCOLoadScreen.
            SceneManager.MoveGameObjectToScene(PlayerParent, SceneManager.GetSceneByName("SCOLoadScreen"));
        }
    }
}
