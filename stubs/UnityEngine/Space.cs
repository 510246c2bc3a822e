// Stand-in for UnityEngine's Space, written for this project.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1,
    }
}
