/*
 * Cycles through a set of objects so that only one is active after each switch, and shows that
 * object's name in a text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraSwitch : MonoBehaviour
{
    public GameObject[] objects;
    public Text text;

    int m_CurrentActiveObject;

    void OnEnable()
    {
        text.text = objects[m_CurrentActiveObject].name;
    }

    public void NextCamera()
    {
        // The index wraps at the end of the array: with 3 objects and index 2 the next index is 0,
        // and any other index just adds one.
        int nextActiveObject = m_CurrentActiveObject >= objects.Length - 1 ? 0 : m_CurrentActiveObject + 1;

        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(i == nextActiveObject);
        }

        m_CurrentActiveObject = nextActiveObject;
        text.text = objects[m_CurrentActiveObject].name;
    }
}
