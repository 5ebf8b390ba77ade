// Stand-in for Unity's UI, events and scene loading (UnityEngine.UI, .Events, .SceneManagement),
// not Unity itself: only the members that the game's scripts, the example host and the tests call.
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();

        // Listeners added at run time stay with the original.
        internal override Component Copy()
        {
            var copy = (Button)base.Copy();
            copy.onClick = new UnityEvent();
            return copy;
        }
    }

    public class Slider : MonoBehaviour
    {
        public UnityEvent onValueChanged = new UnityEvent();
        float current;
        public float value { get => current; set { current = value; onValueChanged.Invoke(); } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // Records the scene to load; the host builds its objects.
    public static class SceneManager
    {
        static Scene active;
        public static void LoadScene(string sceneName) => active.name = sceneName;
        public static Scene GetActiveScene() => active;
    }
}
