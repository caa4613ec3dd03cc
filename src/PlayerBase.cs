/*
 * Stores a player base as a ScriptableObject: its owner, location, type, size and list of BaseRoom
 * assets.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "PlayerBase",menuName ="Player/Bases", order =0)]
public class PlayerBase : ScriptableObject
{
    protected string OwnerID;
    protected object Owner;

    protected string BaseID;

    [SerializeField]
    private string BaseLocation;

    public object owner { get { return Owner; } set { Owner = value; } }
    public string baseLocation { get { return BaseLocation; } set { BaseLocation = value; } }

    [SerializeField]
    private BaseType baseType_;
    public BaseType baseType { get { return baseType_; } set { baseType_ = value; } }

    [SerializeField]
    private BaseSize baseSize_;
    public BaseSize baseSize { get { return baseSize_; } set { baseSize_ = value; } }

    [SerializeField]
    private List<BaseRoom> RoomList = new List<BaseRoom>();
    public List<BaseRoom> roomList { get { return RoomList; } set { RoomList = value; } }

    /// <summary>
    /// Sets both owner fields. Only Owner can be read back, through the owner property.
    /// </summary>
    public void AssignAll(string newOwnrID, object newOwnr) 
    {
        OwnerID = newOwnrID;
        Owner = newOwnr;
    }

    public void AddRoom(BaseRoom NewRoom) 
    {
        // Appends the room without checking for duplicates or null.
        RoomList.Add(NewRoom);
    }
}
