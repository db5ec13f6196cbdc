/*
 * Empty implementation of IMecanimAnimation that adds no members of its own.
 */
using UnityEngine;

namespace Cyvavio.Core.Animations.Mecanim
{
    public class MecanimAnimation : IMecanimAnimation
    {
    }    //Mecanim Animation
}
