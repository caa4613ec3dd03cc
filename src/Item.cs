/*
 * Describes an inventory item as a ScriptableObject asset. It holds the item's ID, name, location,
 * world-space pose, type, icon and colour. Each value sits in a serialized backing field and is
 * exposed through a lower-case property of the same name. The two virtual methods do nothing here;
 * subclasses can override them.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "BasicItem", menuName = "Player/Item", order = 0)]
public class Item : ScriptableObject
{
    protected string OwnerID;
    [SerializeField]
    protected int ItemID;
    public int itemID { get { return ItemID; } set { ItemID = value; } }

    [SerializeField]
    protected string ItemName;
    public string itemName { get { return ItemName; } set { ItemName = value; } }
    //Just to determine item location and what methods should be callable based on the player location
    [SerializeField]
    protected string CurrentLocation;
    public string currentLocation { get { return CurrentLocation; } set { CurrentLocation = value; } }

    [SerializeField]
    protected LocationType locationType_;
    public LocationType locationType { get { return locationType_; } set { locationType_ = value; } }

    [SerializeField]
    protected float[] WorldSpacePosition = new float[3];
    /// <summary>
    /// The array properties return the stored array itself, so writing an element through the
    /// getter changes the asset's data directly.
    /// </summary>
    public float[] worldSpacePosition { get { return WorldSpacePosition; } set { WorldSpacePosition = value; } }

    [SerializeField]
    protected float[] WorldSpaceRotation = new float[3];
    public float[] worldSpaceRotation { get { return WorldSpaceRotation; } set { WorldSpaceRotation = value; } }
    [SerializeField]
    protected ItemType ItemType_;
    public ItemType itemType { get { return ItemType_; } set { ItemType_ = value; } }
    [SerializeField]
    protected string IconHttp;
    [SerializeField]
    protected Image Icon;
    public string iconHttp { get { return IconHttp; } set { IconHttp = value; } }
    public Image icon { get { return Icon; } set { Icon=value; } }
    /// <summary>
    /// Defaults to four components of 255, so the values are on a 0–255 scale.
    /// </summary>
    [SerializeField]
    protected float[] ItemRBGA = new float[] { 255,255,255,255 };
    public float[] itemRBGA { get { return ItemRBGA; } set { ItemRBGA = value; } }

    public virtual void AssignIconAndMesh() 
    {
    }

    public virtual void AssignRGBA() 
    {
    }
}
