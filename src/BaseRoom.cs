using UnityEngine;

// Base entities are not for lore purposes like real life, theyre just for dungeon team org, 
// for the questions "why dont dungeons have bases?" 
// Theres no reason, your tpeing to a dungeon so why not tp to a base too?
[System.Serializable]
[CreateAssetMenu(fileName ="BaseRoom", menuName ="Player/Bases/Room", order = 0)]
public class BaseRoom : ScriptableObject
{
    protected string OwnerID;
    [SerializeField]
    protected object Owner;
    protected string RoomID;

    public object owner { get { return Owner; } set { Owner = value; } }

    [SerializeField]
    private RoomType roomType_;
    public RoomType roomType { get { return roomType_; } set { roomType_ = value; } }

    [SerializeField]
    private RoomSize roomSize_;
    public RoomSize roomSize { get { return roomSize_; } set { roomSize_ = value; } }

    public void AssignAttributes(string ownrID, object myOwnr) 
    {
        OwnerID = ownrID;
        Owner = myOwnr;
    }
}
