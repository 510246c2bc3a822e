// Stand-in for UnityEngine's Random, written for this project: one seedable generator (System.Random underneath).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static int s_seed;
        /// <summary>
        /// The generator starts from seed 0, so every run gives the same sequence until seed is
        /// set; Unity's Random is seeded from an arbitrary value when the engine starts.
        /// </summary>
        static System.Random s_rng = new System.Random(0);

        public static int seed
        {
            get { return s_seed; }
            set { s_seed = value; s_rng = new System.Random(value); }
        }

        // 0..1, both ends included
        public static float value { get { return (float)(s_rng.Next() / (double)(int.MaxValue - 1)); } }

        // min included, max included
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // min included, max excluded (max <= min: min)
        public static int Range(int min, int max)
        {
            if (max > min) return (int)(min + (long)(s_rng.NextDouble() * ((long)max - min)));
            if (max < min) return (int)(min - (long)(s_rng.NextDouble() * ((long)min - max)));
            return min;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    var v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = insideUnitSphere;
                    float m = v.magnitude;
                    if (m > 1E-04f) return v / m;
                }
            }
        }

        public static Quaternion rotationUniform
        {
            get
            {
                // uniform random rotation (Shoemake)
                double u1 = s_rng.NextDouble(), u2 = s_rng.NextDouble() * 2.0 * Math.PI, u3 = s_rng.NextDouble() * 2.0 * Math.PI;
                double a = Math.Sqrt(1.0 - u1), b = Math.Sqrt(u1);
                return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
            }
        }
    }
}
