/*
 * Serializable value type for a named resource with its type, amount and an integer list. Copies
 * of the struct share the same IntValue list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct PlayerResource
{
    public PlayerResource(string resourceName, ResourceType resourceType, int ammount, List<int> intVal) 
    {
        ResourceName = resourceName;
        typeOfResource = resourceType;
        AmountOf = ammount;
        IntValue = intVal;
    }
    public string ResourceName;
    public ResourceType typeOfResource;
    public int AmountOf;
    public List<int> IntValue;
}
