using UnityEngine;

/// <summary>
/// One header of a MyAccordianUI stack. Opening it shows its content box and calls back to the
/// accordion, which closes the other headers and re-spaces the stack.
/// </summary>
public class myAccordianExpandElement : MonoBehaviour
{
    public bool isOpened = false;

    // Set by MyAccordianUI when it collects its headers.
    public MyAccordianUI myPapa;

    [SerializeField]
    private GameObject ContentBox;

    /// <summary>
    /// Height of the content box; an open header pushes the next one down by it.
    /// </summary>
    public float ContentBoxYSize { get { return ContentBox.GetComponent<RectTransform>().sizeDelta.y; } }

    public void OpenContent()
    {
        ContentBox.SetActive(true);
        isOpened = true;
        myPapa.ToggleOpenAccordian(this);
    }

    public void CloseContent()
    {
        ContentBox.SetActive(false);
        isOpened = false;
    }
}
