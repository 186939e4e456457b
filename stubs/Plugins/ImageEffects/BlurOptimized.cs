// Stand-in for Unity Standard Assets' BlurOptimized image effect (UnityStandardAssets.ImageEffects): a camera component that draws nothing here.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour { }
}
