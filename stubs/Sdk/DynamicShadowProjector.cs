// Plain stand-in for the Dynamic Shadow Projector asset: components that hold what is set on them.
using UnityEngine;

namespace DynamicShadowProjector
{
    public class DrawTargetObject : MonoBehaviour
    {
        public Transform target;
    }

    public class ShadowTextureRenderer : MonoBehaviour { }
}
