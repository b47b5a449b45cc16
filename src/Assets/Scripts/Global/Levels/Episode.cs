using System.Collections.Generic;

namespace Assets.Scripts.Global.Levels
{
    public class Episode
    {
        public bool isAccessible;

        /// <summary>
        /// Scenes.For matches scene names against these levels across every episode.
        /// </summary>
        public List<Level> Levels = new List<Level>();
    }
}
