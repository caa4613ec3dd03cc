using UnityEngine;

public class HangerManager : RoomManager
{
    // Start is called before the first frame update
    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        
    }

    /// <summary>
    /// Keeps the base root assignment; only the log is extra.
    /// </summary>
    public override void populateRoom(object newroot)
    {
        base.populateRoom(newroot);
        Debug.Log("I am a Hnger");
    }
}
