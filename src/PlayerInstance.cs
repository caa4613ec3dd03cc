/*
 * On Awake, parents this networked player object under the object tagged PlayerEngine and caches
 * the scene's Player_Credentials. Both objects must exist when it wakes.
 */
using MLAPI;
using UnityEngine;

public class PlayerInstance : NetworkBehaviour
{
    public Player_Credentials myNetCredentials;
    protected GameObject MyEngineParent;
    public GameObject myEparent
    {
        get { return MyEngineParent; }
        set { MyEngineParent = value; }
    }
    public Transform MyEngineParentT { get; private set; }
    
    void Awake()
    {
        MyEngineParent = GameObject.FindGameObjectWithTag("PlayerEngine");
        this.gameObject.transform.parent = MyEngineParent.transform;
        myNetCredentials = FindObjectOfType<Player_Credentials>();
       
    }
    void FixedUpdate()
    {

    }
}
