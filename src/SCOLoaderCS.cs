/*
 * Runs the loading screen between scenes for an SCOLoadTicket. StartLoadProcess switches at once,
 * swapping which MasterHierarchy-tagged root is active and moving the ticket's transform.
 * loadAllSCOLoad shows the load-screen hierarchy and runs the NetClientData.ClientDB steps in
 * order, raising current. Update turns current into bar fill and text until the bar is full, and
 * then StrictLoadSceneChange enters the target scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Threading.Tasks;

public class SCOLoaderCS : MonoBehaviour
{

    /// <summary>
    /// This flag and ToSceneCheck are cleared at the start of each HandleSceneChangeHierarchy call.
    /// </summary>
    private bool FromSceneCheck;

    private bool ToSceneCheck;

    [SerializeField] Text MyLoadscreenText;
    [SerializeField] Text TaskingLoadTxt;


    private SCOLoadTicket mybabyLoad;
    private GameObject myHierarchy;
    [SerializeField] Image LoadBar;


    /// <summary>
    /// Ticket that Update passes to StrictLoadSceneChange once the bar fills.
    /// </summary>
    SCOLoadTicket FullLoadTicket;

    /// <summary>
    /// While true, Update redraws the bar and texts every frame; StrictLoadSceneChange clears it.
    /// </summary>
    public bool LoadAll = false;
    /// <summary>
    /// With maximum at 1, bar fill equals current.
    /// </summary>
    protected float current = 0f;
    protected float maximum = 1f;

    // Start is called before the first frame update
    void Start()
    {

    }

    private void GetLoadBarFill()
    {
        LoadBar.fillAmount = current / maximum;
    }

    // Update is called once per frame
    void Update()
    {
        if (LoadAll)
        {
            GetLoadBarFill();
            // Current 0.25 shows Loading: 25%.
            float Loadmath = current * 100f;
            MyLoadscreenText.text = ("Loading: " + Loadmath.ToString() + "%");

            // Exact float matches work because loadAllSCOLoad assigns these same literals; a value
            // no frame sees leaves the previous text in place.
            if (current == 0.25f)
            {
                TaskingLoadTxt.text = ("Loading skills...");
            }
            if (current == 0.5f)
            {
                TaskingLoadTxt.text = ("Compiling skills...");
            }
            if (current == 0.75f)
            {
                TaskingLoadTxt.text = ("Building skills...");
            }
            if (current == 0.85f)
            {
                TaskingLoadTxt.text = ("Building online profile...");
            }

            // Reached on the first Update after current becomes 1, since fillAmount is set from
            // current just above.
            if (LoadBar.fillAmount == 1)
            {
                StrictLoadSceneChange(FullLoadTicket);
            }
        }
    }

    public void StartLoadProcess(SCOLoadTicket playerTicket)
    {
        if (playerTicket.InSceneChange)
        {
            myHierarchy = GameObject.FindGameObjectWithTag("MasterHierarchy");
            myHierarchy.SetActive(true);

            mybabyLoad = playerTicket;
            Debug.Log("The scene has identified as SCOLoadScreen");
            Debug.Log("found a babyload");

            // Uses the values stored by SetNewLoadTicket.
            SCOSceneChanger(mybabyLoad.Tchange, mybabyLoad.Dscene, mybabyLoad.Fscene);

            
            // Clears InSceneChange whether or not the transform was moved.
            mybabyLoad.HasFinishedLoad();
        }
    }

    /// <summary>
    /// Hides the first MasterHierarchy root in the ticket's old scene and shows the first one in
    /// SCOLoadScreen.
    /// </summary>
    private void StrictOnloadHierarchy(SCOLoadTicket newpTicket)
    {
        Scene oldTransScene = newpTicket.Dscene;
        GameObject[] rootObjects1 = oldTransScene.GetRootGameObjects();

        foreach (GameObject rootObject in rootObjects1)
        {
            if (rootObject.tag == "MasterHierarchy")
            {
                rootObject.SetActive(false);
                break;
            }
        }

        Scene newTransScene = SceneManager.GetSceneByName("SCOLoadScreen");
        GameObject[] rootObjects2 = newTransScene.GetRootGameObjects();

        foreach (GameObject rootObject in rootObjects2)
        {
            if (rootObject.tag == "MasterHierarchy")
            {
                rootObject.SetActive(true);
                break;
            }
        }
    }

    private void StrictLoadSceneChange(SCOLoadTicket loadTicket)
    {
        Scene currentScene = SceneManager.GetSceneByName("SCOLoadScreen");
        Scene DesiredScene = loadTicket.Fscene;

        GameObject[] rootObjects1 = currentScene.GetRootGameObjects();

        foreach (GameObject rootObject in rootObjects1)
        {
            // No break here, so every tagged root is switched, unlike in the other helpers.
            if (rootObject.tag == "MasterHierarchy")
            {
                rootObject.SetActive(false);
            }
        }

        GameObject[] rootObjects2 = DesiredScene.GetRootGameObjects();

        foreach (GameObject rootObject in rootObjects2)
        {
            if (rootObject.tag == "MasterHierarchy")
            {

                rootObject.SetActive(true);
            }
        }

        // Unity moves only root objects between scenes, so Tchange must be a root.
        SceneManager.MoveGameObjectToScene(loadTicket.Tchange.gameObject, DesiredScene);
        Debug.Log("Scene change should of been handled!");
        SceneManager.SetActiveScene(DesiredScene);

        LoadAll = false;
    }


    /// <summary>
    /// This is async void, so the caller returns at the first await and cannot wait for the load to
    /// end.
    /// </summary>
    public async void loadAllSCOLoad(object source, SCOLoadTicket newTicket)
    {
        FullLoadTicket = newTicket;
        // Setting LoadAll and swapping hierarchies before the first await keeps the bar visible
        // while the database load runs.
        LoadAll = true;
        StrictOnloadHierarchy(newTicket);
        

        Debug.Log("1");
        Task taskA = NetClientData.ClientDB.LoadAllFromDB(source, Player_Credentials.myCredentials.PlayerID_);
        // Set before the await so the bar reads 25% while LoadAllFromDB is pending.
        current = 0.25f;
        await taskA;



        // taskA is already complete, so this continuation is scheduled at once, taking progress to
        // 0.5 and then 0.75.
        Task taskB = taskA.ContinueWith((result) =>
        {
            current = 0.5f;
            NetClientData.ClientDB.ConstructGameSkills(Player_Credentials.myCredentials.PlayerID_);

            current = 0.75f;
            Debug.Log("Current load should be at 75%. " + current + " is the actual load ammount");

            Debug.Log("Should be running now.");
        });

        // Chained on taskB so the profile and bases are built only after the skills.
        Task taskC = taskB.ContinueWith((result) =>
        {
            NetClientData.ClientDB.CreatePlayerOnlineProfile(source, Player_Credentials.myCredentials.PlayerID_);
            NetClientData.ClientDB.BuildBases(source, Player_Credentials.myCredentials.PlayerID_);
            current = 0.85f;
        });

        // The profile and bases are built, and any exception of theirs rethrown, before finalizing.
        await taskC;
        current = 0.85f;

        TaskingLoadTxt.text = ("Finalizing...");
        // Already complete, since taskC began only after taskB finished.
        await taskB;
        current = 1f;


        // fillAmount changes only in Update; if it isn't 1 yet, the next Update, with LoadAll
        // still true, makes the switch instead.
        if (LoadBar.fillAmount == 1)
        {
            Debug.Log("fill ammount registered as 1");
            StrictLoadSceneChange(newTicket);
            MyLoadscreenText.text = "";
            TaskingLoadTxt.text = "";

            LoadAll = false;
        }

    }

    public void SCOSceneChanger(Transform Ttarget, Scene oldScene, Scene newScene)
    {
        HandleSceneChangeHierarchy(oldScene, newScene);

        // Moves and activates only when both scenes had a MasterHierarchy root.
        if (HandleSceneChangeHierarchy(oldScene, newScene))
        {
            SceneManager.MoveGameObjectToScene(Ttarget.gameObject, newScene);
            SceneManager.SetActiveScene(newScene);
        }
    }
    
    /// <summary>
    /// True only if a MasterHierarchy root was hidden in fromScene and one was shown in ToScene; if
    /// ToScene lacks one, fromScene's root is still hidden and false returns.
    /// </summary>
    public bool HandleSceneChangeHierarchy(Scene fromScene, Scene ToScene)
    {
        FromSceneCheck = false;
        ToSceneCheck = false;
        if (fromScene == SceneManager.GetActiveScene())
        {
            GameObject[] rootObjects1 = SceneManager.GetActiveScene().GetRootGameObjects();

            foreach (GameObject rootObject in rootObjects1)
            {
                if (rootObject.tag == "MasterHierarchy")
                {
                    rootObject.SetActive(false);
                    FromSceneCheck = true;
                    break;
                }
            }
        }
        else
        {
            GameObject[] topLevelObjectsInSceneOld = fromScene.GetRootGameObjects();

            for (int i = 0; i < topLevelObjectsInSceneOld.Length; ++i)
            {
                if (topLevelObjectsInSceneOld[i].CompareTag("MasterHierarchy"))
                {
                    topLevelObjectsInSceneOld[i].SetActive(false);
                    FromSceneCheck = true;
                    break;
                }
            }
        }

        GameObject[] topLevelObjectsInSceneNew = ToScene.GetRootGameObjects();

        for (int i = 0; i < topLevelObjectsInSceneNew.Length; ++i)
        {
            if (topLevelObjectsInSceneNew[i].CompareTag("MasterHierarchy"))
            {
                topLevelObjectsInSceneNew[i].SetActive(true);
                ToSceneCheck = true;
                break;
            }
        }

        // On success both flags are cleared again; on failure any flag that was set stays true.
        if (FromSceneCheck && ToSceneCheck)
        {
            FromSceneCheck = false;
            ToSceneCheck = false;
            return true;
        }
        else
        {
            return false;
        }
    }

}
