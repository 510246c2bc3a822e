// Stand-in for UnityEngine's Light and LensFlare, written for this project: values are held, nothing is lit.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
        public float range = 10f;

        public Light() { }
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1f;
        public Color color = Color.white;

        public LensFlare() { }
    }
}
