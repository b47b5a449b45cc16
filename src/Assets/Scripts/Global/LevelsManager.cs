/*
 * Keeps the player's level progress: episodes of levels, loaded from an XML resource and merged
 * with progress saved as XML in PlayerPrefs. The scenario lives in a static field shared by every
 * instance. It is loaded lazily on first use by Scenario, GetNextLevel or SaveResult. LoadScenario
 * tries the saved string first: TryLoadScenario parses it and ValidateScenario copies its progress
 * onto a fresh copy of the resource scenario. If any of these steps fails, the resource scenario
 * is used as is. SaveResult records a result, unlocks the next level and writes the whole scenario
 * back to PlayerPrefs.
 */
using Assets.Scripts.Global.Levels;
using Assets.Scripts.GamePlay;
using Assets.Scripts.Services;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Global
{
    [ExecuteInEditMode]
    public class LevelsManager : MonoBehaviour
    {
        private const string StartScreenSceneName = "start_screen01";
        private const string EpisodesSceneName = "episodes";
        private const string ScenarioFileName = "levels";
        /// <summary>
        /// PlayerPrefs key for the serialized progress that SaveUserPrefs writes and LoadScenario
        /// reads.
        /// </summary>
        private const string PlayerLevels = "user.scenario";

        private static LevelsManager instance;
        /// <summary>
        /// Static, so loaded progress is shared across instances and kept across scene loads; null
        /// until first loaded.
        /// </summary>
        private static Scenario scenario;

        [SerializeField]
        private byte levelsPerEpisode = 9;

        private void Start()
        {
        }

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static LevelsManager Instance
        {
            get
            {
                // A found manager is cached. If none exists, an error is logged, null is returned
                // and the search runs again on the next call.
                if (instance == null)
                {
                    instance = FindObjectOfType(typeof(LevelsManager)) as LevelsManager;

                    if (instance == null)
                    {
                        Debug.LogError("There is no any levels manager on this scene.");
                    }
                }

                return instance;
            }
        }

        public Scenario Scenario
        {
            get
            {
                if (scenario == null)
                {
                    LoadScenario();
                }

                return scenario; 
            }
        }

        /// <summary>
        /// Gets next level scene name by current one.
        /// </summary>
        public string GetNextLevel()
        {
            string current_scene_name = SceneManager.GetActiveScene().name;

            if (scenario == null)
            {
                LoadScenario();
            }

            Level next_level = scenario.GetNextLevel(current_scene_name);

            // When the scenario yields no next level, the current scene name is returned instead.
            return next_level != null ? next_level.SceneName : current_scene_name;
        }

        private static bool TryLoadScenario(Stream stream, out Scenario scenario)
        {
            scenario = null;

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Scenario));

            try
            {
                // The reader refuses DTDs and has no resolver for outside resources.
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (XmlReader reader = XmlReader.Create(stream, settings))
                {
                    scenario = xmlSerializer.Deserialize(reader) as Scenario;
                }
                // The parsed progress is not used directly; it is merged onto the bundled scenario
                // so the level lists follow the current resource file.
                scenario = ValidateScenario(scenario);

                return scenario != null;
            }
            catch
            {
            }

            // Any exception from reading or merging the saved string ends here as false.
            return false;
        }

        /// <summary>
        /// Copies achieved and result, in order, from the saved scenario onto a fresh resource
        /// scenario. Copying stops at the first level whose scene name differs or that is not
        /// achieved. Example: saved A and B achieved, C not achieved, D achieved gives A, B and C
        /// their saved values and leaves D at its resource default.
        /// </summary>
        private static Scenario ValidateScenario(Scenario scenario)
        {
            Scenario result = LoadScenarioFromResources();

            bool achiveCurrentLevel = true;

            for (int i = 0; i < result.Episodes.Count; i++)
            {
                if (!achiveCurrentLevel)
                {
                    break;
                }

                if (i < scenario.Episodes.Count)
                {
                    var user_ep = result.Episodes[i];
                    var scenario_ep = scenario.Episodes[i];

                    // Accessibility is copied for each episode reached before copying stops.
                    user_ep.isAccessible = scenario_ep.isAccessible;

                    for (int j = 0; j < user_ep.Levels.Count; j++)
                    {
                        var user_level = user_ep.Levels[j];

                        if (!achiveCurrentLevel)
                        {
                            break;
                        }

                        if (j < scenario_ep.Levels.Count)
                        {
                            var scenario_level = scenario_ep.Levels[j];

                            // A renamed or reordered level ends copying, so later progress is
                            // dropped rather than attached to the wrong level.
                            if (!user_level.SceneName.Equals(scenario_level.SceneName, StringComparison.OrdinalIgnoreCase))
                            {
                                achiveCurrentLevel = false;
                                break;
                            }

                            if (achiveCurrentLevel)
                            {
                                user_level.achieved = scenario_level.achieved;
                                user_level.result = scenario_level.result;

                                // The first level that is not achieved still takes its saved
                                // values, and then copying stops.
                                if (!scenario_level.achieved)
                                {
                                    achiveCurrentLevel = false;
                                }
                            }
                            else
                            {
                                user_level.achieved = false;
                                user_level.result = LevelResult.Fail;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Serializes the whole scenario to XML and stores it as a UTF-8 string under PlayerLevels,
        /// replacing earlier progress.
        /// </summary>
        private static void SaveUserPrefs(Scenario scenario)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(scenario.GetType());
            using (var memoryStream = new MemoryStream())
            {
                xmlSerializer.Serialize(memoryStream, scenario);
                memoryStream.Position = 0L;
                PlayerPrefs.SetString(PlayerLevels, Encoding.UTF8.GetString(memoryStream.ToArray()));
            }
        }

        /// <summary>
        /// Returns null when the resource is missing.
        /// </summary>
        private static Scenario LoadScenarioFromResources()
        {
            var file = Resources.Load(ScenarioFileName) as TextAsset;

            if (file != null)
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(Scenario));

                using (Stream stream = new MemoryStream(file.bytes))
                {
                    var result = xmlSerializer.Deserialize(stream) as Scenario;

                    // achieved acts as the unlock flag, so the first episode and its first level
                    // are open by default.
                    result.Episodes[0].isAccessible = true;
                    result.Episodes[0].Levels[0].achieved = true;

                    return result;
                }
            }
            else
            {
                return null;
            }
        }

        private static void LoadScenario()
        {
            // When nothing is saved under the key, the resource scenario is used.
            string levelsDataString = PlayerPrefs.GetString(PlayerLevels);

            if (!String.IsNullOrEmpty(levelsDataString))
            {
                using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(levelsDataString)))
                {
                    Scenario loadedScenario;
                    if (TryLoadScenario(memoryStream, out loadedScenario))
                    {
                        scenario = loadedScenario;
                    }
                }
            }

            // Also reached when the saved string fails to parse or merge.
            if (scenario == null)
            {
                scenario = LoadScenarioFromResources();
            }
        }

        /// <summary>
        /// Loads episodes scene.
        /// </summary>
        public static void LoadEpisodes()
        {
            SceneManager.LoadScene(EpisodesSceneName);
        }

        /// <summary>
        /// Saves player's result.
        /// </summary>
        /// <param name="item">Player's result.</param>
        public void SaveResult(LevelPassItem item)
        {
            bool isLevelFound = false;

            if (scenario == null)
            {
                LoadScenario();
            }

            // Finds the first level whose scene name matches item.LevelName, ignoring case.
            for (int ep = 0; ep < scenario.Episodes.Count; ep++)
            {
                var episode = scenario.Episodes[ep];

                for (int i = 0; i < episode.Levels.Count; i++)
                {
                    var level = episode.Levels[i];

                    if (level.SceneName.Equals(item.LevelName, StringComparison.OrdinalIgnoreCase))
                    {
                        // The stored result is overwritten even when it is lower than an earlier
                        // one.
                        level.result = item.LevelResult;

                        // Unlock next level.
                        if (i < episode.Levels.Count - 1)
                        {
                            episode.Levels[i + 1].achieved = true;
                        }
                        else if (ep < scenario.Episodes.Count - 1)
                        {
                            // On the last level of an episode, the next episode and its first
                            // level open instead. After the last level of the last episode,
                            // nothing is unlocked.
                            scenario.Episodes[ep + 1].isAccessible = true;
                            scenario.Episodes[ep + 1].Levels[0].achieved = true;
                        }

                        isLevelFound = true;

                        break;
                    }
                }

                if (isLevelFound)
                {
                    break;
                }
            }

            // Progress is written only when the level name matched; an unknown name leaves
            // PlayerPrefs untouched.
            if (isLevelFound)
            {
                SaveUserPrefs(scenario);
            }
        }
    }
}
