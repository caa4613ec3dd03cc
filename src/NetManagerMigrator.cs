/*
 * On Awake, moves this GameObject into the loaded scene named MasterSceneContainer, after making
 * the first loaded scene the active one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// NETMANAGERS SHOULD BE MIGRATED TO THE MASTERSCENECONTAINER
public class NetManagerMigrator : MonoBehaviour
{
    public static bool isNested { get; private set; } 
    private void Awake()
    {
        MigrateToMainContainer();
    }

    private void MigrateToMainContainer() 
    {
        // The object must be unparented first, because Unity only moves root GameObjects between
        // scenes.
        gameObject.transform.parent = null;
        SceneManager.SetActiveScene(SceneManager.GetSceneAt(0));
        SceneManager.MoveGameObjectToScene(gameObject, SceneManager.GetSceneByName("MasterSceneContainer"));
    }
}
