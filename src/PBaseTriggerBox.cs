/*
 * Trigger volume for one room. When an object tagged PlayerBaseObserver enters, it brings the
 * room's UI to full scale, plays clip "1" on each linked animator and marks the room interactable.
 * On exit it plays clip "2" and clears the interactable flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class PBaseTriggerBox : MonoBehaviour
{

    [SerializeField] private PBRoomManager myRoomRef;

    [SerializeField] private List<Animator> TargetBaseAnimators = new List<Animator>();


    [SerializeField] private GameObject MaximizeTarget ;



    
    void Awake()
    {
        
    }

    private void OnTriggerEnter(Collider collisionTrigger)
    {
        
        if (collisionTrigger.gameObject.tag == "PlayerBaseObserver") 
        {
            // Only entry sets this scale; exit leaves MaximizeTarget at its current size.
            MaximizeTarget.transform.localScale = new Vector3(1f, 1f, 1f);
            for(int i = 0; i < TargetBaseAnimators.Count; i++) 
            {
                TargetBaseAnimators[i].Play("1");
            }
            myRoomRef.SetInteractable();
        }
    }

    private void OnTriggerExit(Collider collisionExit)
    {
        if (collisionExit.gameObject.tag == "PlayerBaseObserver")
        {
            for (int i = 0; i < TargetBaseAnimators.Count; i++)
            {
                TargetBaseAnimators[i].Play("2");
            }
            myRoomRef.DirtyInteractable();
        }
    }

    /// <summary>
    /// BaseTriggerManager calls this right after instantiation. Both references are needed before
    /// the first trigger event.
    /// </summary>
    public void TriggerAssignment(PBRoomManager newPBRoom, GameObject newTargetUI) 
    {
        myRoomRef = newPBRoom;
        MaximizeTarget = newTargetUI;
    }
}
