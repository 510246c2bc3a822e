// Stand-in for the SSAOEffectDepthCutoff camera image effect (a variant of Unity Pro's SSAOEffect; nothing is drawn here).
using UnityEngine;

public class SSAOEffectDepthCutoff : MonoBehaviour
{
}
