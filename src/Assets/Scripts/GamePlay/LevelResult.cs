/*
 * Grades a level outcome from Fail through High, with implicit values 0 to 3.
 */
namespace Assets.Scripts.GamePlay
{
    [System.Serializable]
    public enum LevelResult
    {
        Fail,
        Low,
        Middle,
        High
    }
}
