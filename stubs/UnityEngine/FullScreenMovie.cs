// Stand-ins for Unity's full-screen movie options (Handheld.PlayFullScreenMovie).
namespace UnityEngine
{
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }
}
