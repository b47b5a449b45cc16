/*
 * Declares pushing ActionArgs into a pending store and popping them back later.
 */
using Assets.Scripts.World;

namespace Assets.Scripts.Services
{
    public interface IDeferredActions
    {
        void PushAction(ActionArgs actionArgs);

        ActionArgs PopAction();
    }
}
