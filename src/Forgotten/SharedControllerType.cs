/*
 * Shared variable holding a Rewired controller type.
 */
using Chinchillada.Foundation;
using Rewired;

namespace Forgotten
{
    public class SharedControllerType : SharedVariable<ControllerType>
    {
    }
}
