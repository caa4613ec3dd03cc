/*
 * A serializable wrapper holding one ShipStatAttribute for the inspector.
 */
using UnityEngine;

[System.Serializable]
public class PlayerShipStat
{
    [SerializeField] protected ShipStatAttribute shipStatAttribute;
}
