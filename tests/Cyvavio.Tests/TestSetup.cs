using UnityEngine;
using Xunit;

// The Unity stand-in is one player with global state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cyvavio.Tests
{
    /// <summary>Each test starts on a fresh player: no objects, the clock at zero.</summary>
    public abstract class PlayerTest
    {
        protected PlayerTest()
        {
            FrameLoop.Reset();
            Resources.ClearCache();
        }
    }
}
