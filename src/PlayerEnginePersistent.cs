using UnityEngine;

//Single instance that stays persistent between scenes.
public class PlayerEnginePersistent : MonoBehaviour
{
    public static PlayerEnginePersistent iInstance;

    protected void Awake()
    {
        // First instance survives scene loads; any later copy destroys its whole GameObject, so
        // keep nothing else on it that must live.
        if (!iInstance)
        {
            iInstance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
   

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
