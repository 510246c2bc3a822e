// Stand-in for UnityEngine's ParticleSystem and ParticleSystemRenderer, written for this project: settings are held
// and emitted particles are only counted; nothing is simulated or drawn (the renderer holds what a Renderer holds).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float startSpeed = 5f;
        public Color startColor = Color.white;
        public float emissionRate = 10f;
        public bool enableEmission = true;
        bool m_Playing;
        int m_Emitted;

        public ParticleSystem() { }

        public bool isPlaying { get { return m_Playing; } }
        public int particleCount { get { return m_Emitted; } }

        public void Emit(int count)
        {
            if (count > 0) m_Emitted += count;
        }

        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderer() { }
    }
}
