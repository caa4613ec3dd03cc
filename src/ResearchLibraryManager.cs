/*
 * Room manager for the research library. It holds the owner's skill list and forwards skill
 * upgrade and upgrade-finish requests to the NetSkillUpdater instance through client RPC methods.
 */
using System.Collections.Generic;
using UnityEngine;
using MLAPI;
using MLAPI.Messaging;


public class ResearchLibraryManager : RoomManager
{

    [SerializeField]
    private List<PlayerSkill> PreloadPlaySkillList = new List<PlayerSkill>() ;

    public List<PlayerSkill> preloadPlaySkillList 
    {
        get { return PreloadPlaySkillList; }
        set { PreloadPlaySkillList = value;  }
    }

    [ClientRpc]
    public void ClientSkillUpgradeRequest(object source, PlayerSkill SkillOut ) 
    {
        NetSkillUpdater.SkillUpdateInstance.AuthenticeSkillUpdate(source, SkillOut);
    }


    [ClientRpc]
    public void ClientSkillQueueRequest(string RequestIDclient) 
    {

    }

    [ClientRpc]
    public void ClientSkillPauseRequest(string RequestIDclient) 
    {

    }


    [ClientRpc]
    public void ClientSkillUpgradeFinishRequest(object source, PlayerSkill skillOut) 
    {
        NetSkillUpdater.SkillUpdateInstance.AuthenticateSkillUpgradeFinish(source, skillOut);
    }

    public override void populateRoom(object newroot)
    {
        base.populateRoom(newroot);
        
        // Only BaseRoom roots are handled. The base call has just set Root, so it is the same
        // object as newroot.
        if (newroot is BaseRoom) 
        {
            
            BaseRoom TempRoomRef = Root as BaseRoom;
            if (TempRoomRef.owner != null)
            {
                if (TempRoomRef.owner is GameObject)
                {

                    GameObject OwnerContainerGameO = TempRoomRef.owner as GameObject;

                    // The owner GameObject is expected to carry a PlayerSkillSheet. Owners that
                    // are not GameObjects leave the preload list unchanged.
                    PlayerSkillSheet ownerSkillSheet = OwnerContainerGameO.GetComponent<PlayerSkillSheet>();

                    PreloadPlaySkillList = ownerSkillSheet.mySkills;

                }
            }
            
        }
    }
}
