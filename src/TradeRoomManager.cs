using UnityEngine;

/// <summary>
/// Found by name from the TradeRoom room type.
/// </summary>
public class TradeRoomManager : RoomManager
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
