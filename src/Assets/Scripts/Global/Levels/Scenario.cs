using System;
using System.Collections.Generic;

namespace Assets.Scripts.Global.Levels
{
    /// <summary>
    /// The plan of the game: its episodes in order, each with its levels.
    /// </summary>
    public class Scenario
    {
        public List<Episode> Episodes = new List<Episode>();

        /// <summary>
        /// The level after the one with that scene name, ignoring case: the next one of its episode,
        /// else the first of the next episode; null after the last level or for a name not in the plan.
        /// </summary>
        public Level GetNextLevel(string sceneName)
        {
            for (int ep = 0; ep < Episodes.Count; ep++)
            {
                var levels = Episodes[ep].Levels;
                int i = levels.FindIndex(level => level.SceneName.Equals(sceneName, StringComparison.OrdinalIgnoreCase));
                if (i >= 0)
                {
                    if (i < levels.Count - 1)
                    {
                        return levels[i + 1];
                    }
                    return ep < Episodes.Count - 1 ? Episodes[ep + 1].Levels[0] : null;
                }
            }

            return null;
        }
    }
}
