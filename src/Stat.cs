/*
 * A named float statistic stored as a ScriptableObject asset, created from the Player/Item/Stat
 * menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="Stat", menuName ="Player/Item/Stat", order = 1)]
public class Stat : ScriptableObject
{
    [SerializeField]
    private string StatName;
    public string statName { get { return StatName; } set { StatName = value; } }
    [SerializeField]
    private float StatValue;
    public float statValue { get { return StatValue; } set { StatValue = value; } }
}
