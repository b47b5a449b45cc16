/*
 * Declares a hook for showing an advertisement before a numbered attempt.
 */
namespace AssemblyCSharp.Interfaces
{
    public interface IAdvertisement
    {
        void ShowBeforeAttempt(byte attemptNumber);
    }
}
