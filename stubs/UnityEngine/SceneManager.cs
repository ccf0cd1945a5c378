// Stand-in of the Unity engine's scene management and UI text: scenes by build index, built by the host's hook.
using System;

namespace UnityEngine.SceneManagement
{
    public record struct Scene(int buildIndex);

    public static class SceneManager
    {
        static Scene active;
        static int? pending;

        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            foreach (var root in GameObject.all.FindAll(g => g.transform.parent == null && !g.kept))
            {
                root.destroyed = true;
            }
            GameObject.all.RemoveAll(g => g.dead);
            var old = active;
            active = new Scene(pending.Value);
            pending = null;
            activeSceneChanged?.Invoke(old, active);
            Engine.buildScene(active.buildIndex);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
