/*
 * A MonoBehaviour with no members, so it declares no Unity message handlers.
 */
using UnityEngine;

namespace Cyvavio.Core.Animations.Mecanim
{
    public class MecanimEventHandler : MonoBehaviour
    {


    }
}
