// Stand-in for the Unity engine's Random (the engine is not part of this project).
namespace UnityEngine
{
	public class Random
	{
		static System.Random _random = new System.Random();
		static int _seed;

		public static int seed
		{
			get { return _seed; }
			set
			{
				_seed = value;
				_random = new System.Random(value);
			}
		}

		public static float value { get { return (float)_random.NextDouble(); } }

		/// <summary>max excluded.</summary>
		public static int Range(int min, int max)
		{
			return max > min ? _random.Next(min, max) : min;
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}
	}
}
