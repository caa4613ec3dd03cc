using UnityEngine;

/// <summary>
/// Found by name from the WorkLab room type.
/// </summary>
public class WorkLabManager : RoomManager
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
