// Stand-in for the Unity engine: the UI pieces the scripts use, keeping their state; nothing is drawn.
namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame: the scene's objects go, but those kept by
        /// DontDestroyOnLoad, and the host builds the named scene.</summary>
        public static void LoadScene(string sceneName) => Host.RequestLoad(sceneName);
    }
}
