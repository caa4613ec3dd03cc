/*
 * Builds a player's base at start. First it creates one RoomManager object for each room in the
 * PlayerBase data, then it creates the observer and the UI panels. Each UI prefab whose
 * PBRoomManager room type matches a room in the data is instantiated under the observer's UI
 * parent and given a trigger. The skill menu panel is also linked to the research library room
 * made in the first step, which is why Start builds rooms before the UI.
 */
using System.Collections.Generic;
using UnityEngine;




public class PlayerBaseManagement : MonoBehaviour
{
    [SerializeField]
    private GameObject BaseObserver;

    [SerializeField]
    private List<GameObject> UIPrefabList =  new List<GameObject>();
    [SerializeField]
    protected PlayerBase MyBaseObjectList;

    [SerializeField]
    private GameObject BaseRoomsParent;

    /// <summary>
    /// If this is not set, it is filled from the PlayerPanel-tagged object. It is also handed to
    /// any room without an owner.
    /// </summary>
    [SerializeField]
    protected object Owner;

    [SerializeField]
    private BaseTriggerManager TriggerOP;



    public PlayerBase myBaseObjectList 
    {
        get { return MyBaseObjectList;  }
        set { MyBaseObjectList = value; }
    }



    // Start is called before the first frame update
    void Start()
    {
        ConstructBaseRooms();
        InitilizeObserverAndUI();
        

    }



    public void UpgradeBaseTarget() 
    {
        

    }

    //Used to identify base object and use various attributes to decide how to create room.

    public void AssignPlayerBase(string location) 
    {
        
    }

    public void ConstructBaseRooms() 
    {
        // With no owner, the base data is assigned to the object tagged PlayerPanel, which must
        // exist in the scene.
        if (Owner == null) 
        {
            GameObject PlayerPanelObject = GameObject.FindGameObjectWithTag("PlayerPanel");
            Owner = PlayerPanelObject;
            myBaseObjectList.AssignAll("123abc", PlayerPanelObject);
        }

        foreach (BaseRoom roomIter in myBaseObjectList.roomList) 
        {
            // Room components are found by name. A room of type Hanger resolves to HangerManager,
            // and Type.GetType returns null when no class has that name.
            string RoomTypeStr = roomIter.roomType.ToString() + "Manager";
            
            // A blank template is cloned and then destroyed, so only the clone remains under
            // BaseRoomsParent.
            GameObject RoomTemplate = new GameObject();
            GameObject RoomObject = GameObject.Instantiate(RoomTemplate, BaseRoomsParent.transform);
            
            RoomObject.transform.SetParent(BaseRoomsParent.transform);
            System.Type bType = System.Type.GetType(RoomTypeStr);
            RoomObject.AddComponent(bType);

            GameObject.Destroy(RoomTemplate);

            if (roomIter.owner == null) 
            {
                roomIter.AssignAttributes("123abc", Owner );
            }
            

            // populateRoom is virtual, so subclasses such as ResearchLibraryManager can read data
            // from the room's owner.
            RoomManager RMref = RoomObject.GetComponent<RoomManager>();
            RMref.populateRoom(roomIter);

            Debug.Log("Room populated");

        }


    }

    //Initilizes the Observer
    public void InitilizeObserverAndUI() 
    {

        GameObject OperationalObserver = GameObject.Instantiate(BaseObserver);
        OperationalObserver.transform.parent = this.transform;

        OperationalObserver.transform.rotation = Quaternion.Euler(0, 90, 0);

        foreach (GameObject uiContainer in UIPrefabList) 
        {
            PBRoomManager panelRoomManager = uiContainer.GetComponent<PBRoomManager>();

            

            // Each prefab is matched against the rooms until the first room with the same type.
            // The break below creates at most one panel per prefab, even if several rooms share
            // that type.
            for (int i = 0; i < myBaseObjectList.roomList.Count; i++)
            { 
                if (myBaseObjectList.roomList[i].roomType == panelRoomManager.roomType)
                {
                    


                    OfflineBasePlayerMovement BaseScript = OperationalObserver.GetComponent<OfflineBasePlayerMovement>();

                    GameObject insAsChild = GameObject.Instantiate(uiContainer);
                    insAsChild.transform.SetParent(BaseScript.myUIParent.transform);

                    // Sets a fixed local offset, zero rotation and unit scale relative to the
                    // observer's UI parent.
                    insAsChild.transform.localPosition = new Vector3(1, 1, 1);
                    insAsChild.transform.localRotation = Quaternion.Euler(0,0,0);
                    insAsChild.transform.localScale = new Vector3(1, 1, 1);

                    PBRoomManager myLocalRoomRef = insAsChild.GetComponent<PBRoomManager>();
                    // The panel needs the observer so it can toggle the observer's GUI flag when E
                    // is pressed.
                    myLocalRoomRef.myBaseObserver = OperationalObserver;
                    TriggerOP.BuildTrigger(myLocalRoomRef, insAsChild);


                    // The skill menu panel is wired to the first ResearchLibraryManager among the
                    // built rooms. If there is none, it is not initialised.
                    if (uiContainer.GetComponent<RLMasterSkillMenuManager>()) 
                    {
                        foreach (Transform roomIter in BaseRoomsParent.transform) 
                        {

                            RoomManager refCheck = roomIter.gameObject.GetComponent<RoomManager>();
                                             
                            if (refCheck is ResearchLibraryManager) 
                            {
                                
                                
                                RLMasterSkillMenuManager SkillMenuManager = insAsChild.GetComponent<RLMasterSkillMenuManager>();
                                SkillMenuManager.iInitilize(roomIter.GetComponent<ResearchLibraryManager>());
                                SkillMenuManager.createSkillTypeMenu();
                                break;
                            }

                        }

                    }
                        
                    break;
                }
            }
        }

    }


    public void InitilizeRoomUI() 
    {

    }

}
