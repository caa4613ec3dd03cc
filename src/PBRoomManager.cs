/*
 * Controls one room's interaction panel and its open/close animation. While the player is inside
 * the room's trigger the room is interactable, and each E press alternates between opening (clip
 * "1", GUI flag set on the observer) and closing (clip "2", flag cleared).
 */
using UnityEngine;

public class PBRoomManager: MonoBehaviour
{
    [SerializeField] private RoomType myRoomtype;
    [SerializeField]
    private float[] RoomTriggerPOS = new float[3];
    [SerializeField] private GameObject myRoomsInteractionPanel;

    private Animator MyAnimatior;

    public GameObject myBaseObserver ;

    /// <summary>
    /// Records whether the last E press opened the window, so the next press closes it.
    /// </summary>
    private bool hasOpened = false;
    

    public RoomType roomType 
    {
        get { return myRoomtype; }
        set { myRoomtype = value;   }
    }

    public bool isInteractable { get; private set; }

    public float[] roomTriggerPOS 
    {
        get { return RoomTriggerPOS; }
        set { RoomTriggerPOS = value; }
    }

    private void Awake()
    {
        MyAnimatior = gameObject.GetComponent<Animator>();
        // The room starts non-interactable with its panel hidden until a trigger calls
        // SetInteractable.
        DirtyInteractable();
             
    }


    private void Update()
    {
        if (isInteractable) 
        {
            DisplayInteractionToggle();
        }
    }

    public void SetInteractable() 
    {
        isInteractable = true;

        myRoomsInteractionPanel.SetActive(true);
    }

    public void DirtyInteractable() 
    {
        isInteractable = false;

        
        myRoomsInteractionPanel.SetActive(false);
    }

    /// <summary>
    /// Keys are only polled while the room is interactable. Leaving the trigger stops the toggling
    /// but keeps hasOpened as it was.
    /// </summary>
    private void DisplayInteractionToggle() 
    {
        if (!hasOpened)
        {
            if (Input.GetKeyDown(KeyCode.E ))
            {
                myRoomsInteractionPanel.SetActive(false);
                MyAnimatior.Play("1");
                // myBaseObserver must be set and must carry OfflineBasePlayerMovement.
                // PlayerBaseManagement assigns it when it instantiates the panel.
                OfflineBasePlayerMovement BasePM = myBaseObserver.GetComponent<OfflineBasePlayerMovement>();
                BasePM.isGUIWindowOpened = true;
                hasOpened = true;
            }

        }
        else 
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                
                MyAnimatior.Play("2");
                OfflineBasePlayerMovement BasePM = myBaseObserver.GetComponent<OfflineBasePlayerMovement>();
                BasePM.isGUIWindowOpened = false;
                hasOpened = false;
            }
        }
    }

}
