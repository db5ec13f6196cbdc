/*
 * A StateMachineBehaviour that overrides no state callbacks, so it adds no behaviour to states.
 */
using UnityEngine;

namespace Cyvavio.Core.Animations.Mecanim
{
    public class MecanimEventListener : StateMachineBehaviour
    {
    }
}
