using System.Collections.Generic;
using UnityEngine;

public class RoomManager : MonoBehaviour
{
    [SerializeField]
    protected string OwnerID;

    [SerializeField]
    protected List<BaseItem> RoomItems = new List<BaseItem>();

    [SerializeField]
    protected object Root;

    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Root holds the saved room data; subclasses call this first before reading it.
    /// </summary>
    public virtual void populateRoom(object SetRoot) 
    {
        Root = SetRoot;
    }
}
