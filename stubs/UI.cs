// Stand-in for the Unity engine's UI, event-system and navigation types that the game's scripts
// call: the values are held, nothing is drawn and no path is planned.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        float fill = 1;
        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount { get => fill; set => fill = value < 0 ? 0 : value > 1 ? 1 : value; }
        public bool raycastTarget = true;
        public Sprite sprite;
        public Sprite overrideSprite;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Slider : MonoBehaviour
    {
        public bool interactable = true;
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public class BaseEventData { }
}

namespace UnityEngine.AI
{
    /// <summary>Holds its destination; the start moves the agent.</summary>
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;
        public float remainingDistance => (destination - transform.position).magnitude;
    }
}
