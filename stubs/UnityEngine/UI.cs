// Stand-in for the game engine's UI (UnityEngine.UI): the values that the scripts set and read.
// Nothing is drawn; the host prints them.
using System;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        [SerializeField] private string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : MonoBehaviour
    {
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private Color m_Color = Color.white;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Math.Clamp(value, 0f, 1f); } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Slider : MonoBehaviour
    {
        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
        /// <summary>
        /// With maxValue below minValue, Math.Clamp throws ArgumentException here, so setting
        /// either bound past the other fails, where the engine's slider clamps without throwing.
        /// </summary>
        public float value { get { return m_Value; } set { m_Value = Math.Clamp(value, m_MinValue, m_MaxValue); } }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}

namespace UnityEngine.UIElements
{
    public class VisualElement
    {
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
    }
}
