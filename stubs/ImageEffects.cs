// Stand-in for the standard assets' image effects: plain behaviours that are on or off. The renderer
// is not rebuilt; this is not their code.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : MonoBehaviour { }

    public class ScreenSpaceAmbientOcclusion : MonoBehaviour { }

    public class CreaseShading : MonoBehaviour { }
}
