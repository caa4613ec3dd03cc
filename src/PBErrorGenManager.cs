using UnityEngine;
using UnityEngine.UI;

public class PBErrorGenManager : MonoBehaviour
{
    [SerializeField]
    private Animator ErrorGenAnim;

    [SerializeField]
    private Text ErrorGenTxt;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The animator state is chosen by the index's decimal text, so index 3 plays the state named
    /// "3".
    /// </summary>
    public void playError(int index, string Errormessage) 
    {
        ErrorGenAnim.Play(index.ToString());
        ErrorGenTxt.text = Errormessage;
    }
}
