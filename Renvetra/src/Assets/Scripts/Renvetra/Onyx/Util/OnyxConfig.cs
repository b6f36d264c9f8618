/*
 * Holds a static InitConfig method that takes no arguments and has an empty body, so calling it
 * has no effect.
 */
using UnityEngine;

namespace Assets.Scripts.Renvetra.Onyx.Util {
    public class OnyxConfig {
        public static void InitConfig () {
            
        }
    }
}
