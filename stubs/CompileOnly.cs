// Stand-in for DOTween, the A* Pathfinding Project, UnityEngine.AI and UnityEngine.U2D: src/ only has
// `using` lines for them, so each namespace just holds one empty placeholder type to exist in the assembly.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}

namespace Pathfinding
{
    public class Seeker
    {
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent
    {
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas
    {
    }
}
