// Stand-ins for the Spine runtime (SkeletonAnimation holds its animation name), the FORGE3D
// effects' F3DBeam (holds its length) and the EasyMobile and MPUIKit namespaces, of which nothing
// is used (Spine exists through Spine.Unity; a marker type makes the others visible to Program).
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public string AnimationName;
    }
}

namespace EasyMobile
{
    internal class Marker { }
}

namespace MPUIKIT
{
    internal class Marker { }
}

public class F3DBeam : MonoBehaviour
{
    public float MaxBeamLength;
}
