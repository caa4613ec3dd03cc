/*
 * ScriptableObject holding a research library's location, its size as a string, and an integer
 * level.
 */
using UnityEngine;

public class ResearchLibrary : ScriptableObject
{

    [SerializeField]
    private string Location;
    public string location { get { return Location; } set { Location = value; } }
    [SerializeField]
    private string Size;
    public string size { get { return Size; } set { Size = value; } }
    [SerializeField]
    private int Level;
    public int level { get { return Level; } set { Level = value; } }
}
