// Stand-in for the Unity engine's Application: the loaded scene index, the playing flag and the folder for saved files.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "game-persistent");

        public static int loadedLevel;

        public static bool isPlaying { get { return true; } }

        /// <summary>
        /// Settable here, so a run can choose its folder; like Unity, the folder exists when read.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }
    }
}
