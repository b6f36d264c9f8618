using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Test scene: the 3D hero plays its die clip, then its die-idle clip.
    /// </summary>
    public static class Test3DScene
    {
        public static void Build()
        {
            Test3D test = Add<Test3D>("Test 3D");
            test.Hero3DAnimator = Add<Animation>("Hero 3D");
            test.HeroDieState = new[] { new AnimationClip { name = "Die", length = 1.5f }, new AnimationClip { name = "Die Idle" } };
        }
    }
}
