// Stand-in for the Unity engine (not Unity's code): Random, a shared pseudo-random source.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random Source = new System.Random();

        // A value from min to max.
        public static float Range(float min, float max)
        {
            return min + (float)Source.NextDouble() * (max - min);
        }

        // max excluded; min when the range is empty.
        public static int Range(int min, int max)
        {
            return max > min ? Source.Next(min, max) : min;
        }
    }
}
