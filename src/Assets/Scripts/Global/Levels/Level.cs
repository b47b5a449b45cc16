using Assets.Scripts.GamePlay;

namespace Assets.Scripts.Global.Levels
{
    public class Level
    {
        public string SceneName;

        /// <summary>
        /// An achieved level is open to play.
        /// </summary>
        public bool achieved;

        public LevelResult result;
    }
}
