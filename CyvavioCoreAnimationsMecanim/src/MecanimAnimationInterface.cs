namespace Cyvavio.Core.Animations.Mecanim
{
    /// <summary>
    /// Callback type that receives the animation an event concerns.
    /// </summary>
    public delegate void AnimationCallbackEventHandler(IMecanimAnimation animation);

    /// <summary>
    /// A mecanim animation, as the callbacks hand it on.
    /// </summary>
    public interface IMecanimAnimation
    {
    }
}
