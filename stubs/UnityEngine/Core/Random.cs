// Stand-in for Unity's UnityEngine.Random: a xorshift128 generator, so the same seed gives the same numbers and a game replays.
namespace UnityEngine
{
    public static class Random
    {
        private static uint _x, _y, _z, _w;

        static Random()
        {
            InitState(System.Environment.TickCount);
        }

        public static void InitState(int seed)
        {
            _x = (uint)seed;
            _y = _x * 1812433253u + 1u;
            _z = _y * 1812433253u + 1u;
            _w = _z * 1812433253u + 1u;
        }

        /// <summary>The first word of the state: after InitState(seed) and before any draw, the seed itself.</summary>
        public static int seed
        {
            get => (int)_x;
            set => InitState(value);
        }

        private static uint Next()
        {
            uint t = _x ^ (_x << 11);
            _x = _y;
            _y = _z;
            _z = _w;
            _w = _w ^ (_w >> 19) ^ t ^ (t >> 8);
            return _w;
        }

        /// <summary>A number in [0, 1].</summary>
        public static float value => (Next() & 0x7FFFFF) / (float)0x7FFFFF;

        /// <summary>An integer in [min, max); min when max is not above min.</summary>
        public static int Range(int min, int max)
        {
            if (max <= min)
                return min;
            return min + (int)(Next() % (uint)(max - min));
        }

        /// <summary>A number in [min, max].</summary>
        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
