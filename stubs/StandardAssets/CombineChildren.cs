// Stand-in for Unity Standard Assets' CombineChildren script (merges child meshes for drawing; nothing is drawn here).
using UnityEngine;

public class CombineChildren : MonoBehaviour
{
}
