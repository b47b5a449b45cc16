/*
 * Holds one record of a level pass as settable properties: an Id, the device identifier, the pass
 * date, the level name, the step count, the graded result and the runtime platform.
 */
using System;
using System.Xml.Serialization;
using Assets.Scripts.GamePlay;

namespace Assets.Scripts.Services
{
    public class LevelPassItem
    {
        public LevelPassItem()
        {
        }

        public string Id { get; set; }

        public string DeviceIdentifier { get; set; }

        public DateTime LevelPassingDate { get; set; }

        public string LevelName { get; set; }

        public int StepsQuantity { get; set; }

        public LevelResult LevelResult { get; set; }

        public string RuntimePlatform { get; set; }
    }
}
