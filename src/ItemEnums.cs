/*
 * Enumerations giving an item's kind and the kind of place it is located.
 */
using UnityEngine;
using UnityEngine.UIElements;

public enum ItemType
{
    Misc,
    Cosmetic,
    functional,
    Slot,
    Resource
}

public enum LocationType
{
    Storage,
    Cargo,
    Cache,
    Inventory,
    Module,
    Box,
    Equipped
}
