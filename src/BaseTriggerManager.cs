/*
 * Creates one trigger object for each room panel. It gives the trigger its room and its UI target,
 * then places it under this manager at the room's stored trigger position.
 */
using System.Collections.Generic;
using UnityEngine;

//Instantiates new Triggers for GUI intractibility

public class BaseTriggerManager : MonoBehaviour
{
    [SerializeField]
    private GameObject BaseRoomTrigger ;
    [SerializeField]
    private List<GameObject> RoomTriggerList = new List<GameObject>() ;
    // Start is called before the first frame update
    private void Start()
    {

    }

    public void BuildTrigger(PBRoomManager newRoomRef, GameObject NewToggleTarget) 
    {
        GameObject nTriggerCore = GameObject.Instantiate(BaseRoomTrigger);
        // The BaseRoomTrigger prefab must carry a PBaseTriggerBox, or the assignment call below
        // has nothing to work on.
        PBaseTriggerBox nTriggerModule = nTriggerCore.GetComponent<PBaseTriggerBox>();

        nTriggerModule.TriggerAssignment(newRoomRef, NewToggleTarget);
        nTriggerCore.transform.SetParent(this.transform);
        // roomTriggerPOS is read as x, y, z and needs at least three entries. With a shorter array
        // this line throws after the trigger has already been created and assigned.
        nTriggerCore.transform.position = new Vector3(newRoomRef.roomTriggerPOS[0], newRoomRef.roomTriggerPOS[1], newRoomRef.roomTriggerPOS[2]);


    }
}
