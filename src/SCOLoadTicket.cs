/*
 * Holds one scene-change request: the transform to move, the scene left and the scene entered,
 * plus progress flags. SetNewLoadTicket must fill these before either start method.
 * StartChangeScene parks the ticket's parent in SCOLoadScreen and has SCOLoaderCS move the
 * transform at once. InitializeFullload instead hands the ticket to the loader's staged full load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class SCOLoadTicket : MonoBehaviour
{
    public bool InSceneChange { get; private set; }
    public bool initSceneSpawnReady;
    public Transform Tchange { get; private set; }
    public Scene Dscene { get; private set; }
    public Scene Fscene { get; private set; }

    private void FixedUpdate()
    {
        // loadAllSCOLoad never calls HasFinishedLoad, so in that path InSceneChange is cleared
        // here once Fscene becomes active; initSceneSpawnReady then stays true until
        // initSceneSpawnFinish.
        if (InSceneChange && SceneManager.GetActiveScene() == Fscene)
        {
            Debug.Log("Ticket for scene switched is true!");
            this.InSceneChange = false;
            this.initSceneSpawnReady = true;
        }
    }

    public void SetNewLoadTicket(Transform tChange, Scene dirtyScene, Scene freshScene)
    {
        this.Tchange = tChange;
        this.Dscene = dirtyScene;
        this.Fscene = freshScene;
        this.InSceneChange = true;
    }

    public void initSceneSpawnFinish()
    {
        this.initSceneSpawnReady = false;
    }

    public void StartChangeScene()
    {
        InSceneChange = true;
        SCOLoaderCS findchanger = GameObject.FindObjectOfType<SCOLoaderCS>();
        SceneManager.MoveGameObjectToScene(this.transform.parent.gameObject, SceneManager.GetSceneByName("SCOLoadScreen"));
        findchanger.StartLoadProcess(this);
    }

    public void InitializeFullload()
    {
        InSceneChange = true;
        SCOLoaderCS findchanger = GameObject.FindObjectOfType<SCOLoaderCS>();
        SceneManager.MoveGameObjectToScene(this.transform.parent.gameObject, SceneManager.GetSceneByName("SCOLoadScreen"));
        findchanger.loadAllSCOLoad(this.gameObject, this);
    }

    public void HasFinishedLoad()
    {
        InSceneChange = false;
    }
}
