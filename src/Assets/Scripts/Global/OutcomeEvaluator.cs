/*
 * Rates a level's result by comparing the step count with the minimum steps encoded in the active
 * scene name.
 */
using Assets.Scripts.GamePlay;
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Global
{
    public static class OutcomeEvaluator
    {
        private static Regex SceneNameExpression = new Regex(@"[Ll](?<level>\d+)_(?<steps>\d+)[A-z]*_");

        /// <summary>
        /// For a name like L3_12x_ the steps group gives 12; a name that does not match gives 0.
        /// </summary>
        public static int GetMinSteps()
        {
            var sceneNameMatch = SceneNameExpression.Match(SceneManager.GetActiveScene().name);

            if (sceneNameMatch.Success)
            {
                var stepsGroup = sceneNameMatch.Groups["steps"];

                if (stepsGroup.Success)
                {
                    return Int32.Parse(stepsGroup.Value);
                }
            }

            return 0;
        }

        /// <summary>
        /// With minSteps 10, up to 14 steps give High, 15 to 18 give Middle and 19 or more give
        /// Low.
        /// </summary>
        public static LevelResult Evaluate(int stepsQuantity)
        {
            int minSteps = GetMinSteps();

            LevelResult result = LevelResult.Low;

            if (stepsQuantity < minSteps + 9)
            {
                result = LevelResult.Middle;
            }

            if (stepsQuantity < minSteps + 5)
            {
                result = LevelResult.High;
            }

            return result;
        }
    }
}
