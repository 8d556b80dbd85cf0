// Stand-in placeholders for UnityEngine.Experimental.U2D and UnityEngine.Experimental.PlayerLoop, which scripts only import.
namespace UnityEngine.Experimental.U2D
{
    public class PixelPerfectRendering
    {
    }
}

namespace UnityEngine.Experimental.PlayerLoop
{
    public struct Initialization
    {
    }
}
