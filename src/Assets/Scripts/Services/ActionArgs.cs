/*
 * Empty argument type with no members of its own.
 */
namespace Assets.Scripts.Services
{
    public class ActionArgs
    {
    }
}
