/*
 * Drives a first-person player in an offline base. Escape swaps between two menu panels, and the
 * isGUIWindowOpened flag decides the rest of each frame: while it is false, the mouse turns the
 * body and camera and the movement axes move the player, with the cursor locked. While it is true,
 * motion stops and the cursor is freed. RotateToMouse runs only on frames without an open window
 * and works on the Euler angles of both transforms.
 */
using UnityEngine;

public class OfflineBasePlayerMovement : MonoBehaviour
{
    [SerializeField] float MoveSpeed;
    [SerializeField] float RotateSpeed;
    [SerializeField] Camera myCamera;
    /// <summary>
    /// The slider limits apply only in the inspector; AdjustMouseSensativity and the property store
    /// any value.
    /// </summary>
    [Range(10f, 300f)]
    [SerializeField] float MouseSensativity;
    [SerializeField] float myMaxMouseSensativity;
    [SerializeField] GameObject OfflinePlayerBaseMenu;
    [SerializeField] GameObject OfflinePlayerBaseMenuEscBody;
    [SerializeField] GameObject MyUIParent;

    public float MaxMouseSensativity
    {
      get { return myMaxMouseSensativity; }
      set { myMaxMouseSensativity = value; } 
    }
    public float mouseSensativity
    {
        get { return MouseSensativity; }
        set { MouseSensativity = value; }
    }
    public GameObject myUIParent
    {
        get { return MyUIParent; }
        set { MyUIParent = value; }
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private float XClamp = 0;
    public bool isGUIWindowOpened = false;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The two panels are always set opposite. Which one is showing decides the swap, since
            // isGUIWindowOpened is also set by an open room window.
            if (OfflinePlayerBaseMenu.activeSelf == false)
            {
                OfflinePlayerBaseMenuEscBody.SetActive(false);
                OfflinePlayerBaseMenu.SetActive(true);
                isGUIWindowOpened = true;
            }
            else
            {
                OfflinePlayerBaseMenuEscBody.SetActive(true);
                OfflinePlayerBaseMenu.SetActive(false);
                isGUIWindowOpened = false;
            }

        }

        // Look and move input only run while no window is flagged open, and the cursor is relocked
        // on every such frame.
        if (isGUIWindowOpened == false)
        {
            RotateToMouse();
            Cursor.lockState = CursorLockMode.Locked;
            // The vertical axis is negated and put on x, with horizontal on z, so forward input
            // moves along the player's negative local x.
            float ForwardMove = -Input.GetAxis("Vertical");
            float SideMove = Input.GetAxis("Horizontal");
            Vector3 playerMove = new Vector3(ForwardMove, 0, SideMove);

            playerMove = transform.TransformDirection(playerMove);

            transform.Translate(playerMove * MoveSpeed * Time.deltaTime);

        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
        }
            
            
    }
    void RotateToMouse()
    {
        // Each mouse delta is scaled by sensitivity and again by deltaTime below: with sensitivity
        // 100, an axis reading of 1 at 60 fps turns about 1.67 degrees that frame.
        float addedYaw = Input.GetAxis("Mouse X") * mouseSensativity;
        float addedPitch = Input.GetAxis("Mouse Y") * mouseSensativity;
        Vector3 movingCamera = myCamera.transform.rotation.eulerAngles;
        Vector3 movingPlayer = transform.rotation.eulerAngles;
        // 90------60
        // -----0------
        //270-----300
        XClamp = Mathf.Abs(movingCamera.x);
        // eulerAngles.x is always 0 to 360, so Abs changes nothing. A reading of 75 (looking down
        // past 60) is pinned to 60, and 280 (looking up steeply) is pinned to -50, which is 310.
        // Angles from 310 through 360 and 0 to 60 pass through unchanged.
        if (XClamp > 60f && XClamp <100f)
        {
            movingCamera.x = 60;
        }
        else if (XClamp < 310f && XClamp > 200f)
        {
            movingCamera.x = -50;
        }
        movingCamera.x -= addedPitch * Time.deltaTime;
        // Zeroing z keeps the camera from rolling. The camera's world rotation is set directly, so
        // it gets the same yaw increment as the body.
        movingCamera.z = 0;
        movingCamera.y += addedYaw * Time.deltaTime;
        // The body keeps only yaw, so pitch affects the camera alone.
        movingPlayer.x = 0;
        movingPlayer.z = 0;
        movingPlayer.y += addedYaw * Time.deltaTime;
        myCamera.transform.rotation = Quaternion.Euler(movingCamera);
        transform.rotation = Quaternion.Euler(movingPlayer);
        
    }
    public void AdjustMouseSensativity(float newSensativity)
    {
        MouseSensativity = newSensativity;
    }

   

    

}
