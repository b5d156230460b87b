// Stand-in for the Unity engine (not Unity's code): particle systems and legacy emitters, as
// state; nothing is emitted.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public float startSize = 1f;
		public float startSpeed = 5f;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}
