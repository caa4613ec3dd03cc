/*
 * Serializable list of ship stats, Shield through Fuel, numbered 0 to 4.
 */
using UnityEngine;


[System.Serializable]
public enum ShipStatAttribute
{
    Shield,
    Armour,
    Hull,
    EnergyGrid,
    Fuel
}
