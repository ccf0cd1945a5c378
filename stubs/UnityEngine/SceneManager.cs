// Stand-in of the Unity engine's scene loading, by the host's hook, and UI text.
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
            GameObject.all.ForEach(g => g.destroyed |= g.transform.parent == null && !g.kept);
            GameObject.all.RemoveAll(g => g.dead);
            var old = active;
            active = new Scene(pending.Value);
            pending = null;
            activeSceneChanged?.Invoke(old, active);
            // The scene's objects come from the host's buildScene hook, unlike Unity, which loads
            // them from a scene asset.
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
