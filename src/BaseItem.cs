/*
 * Subclass of Item that adds no members but has its own asset-creation menu entry.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BaseItem", menuName = "Player/Items/BaseItem", order = 1)]
public class BaseItem : Item
{

}
