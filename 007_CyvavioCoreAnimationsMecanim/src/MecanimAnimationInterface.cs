namespace Cyvavio.Core.Animations.Mecanim
{
    /// <summary>
    /// Callback type that receives the animation an event concerns.
    /// </summary>
    public delegate void AnimationCallbackEventHandler(IMecanimAnimation animation);

    /// <summary>
    /// A mecanim animation, as the callbacks hand it on; it has no members yet.
    /// </summary>
    public interface IMecanimAnimation
    {
    }
}
