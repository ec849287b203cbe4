// Stand-in for UnityEngine.SceneManagement: the game runs in one scene (src only imports the namespace).
namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        public string name { get; internal set; }
    }

    public static partial class SceneManager
    {
        public static Scene GetActiveScene()
        {
            Scene s = new Scene();
            s.name = "Main";
            return s;
        }
    }
}
