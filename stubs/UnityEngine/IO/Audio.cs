// Stand-in for the Unity engine: audio (plays nothing).
namespace UnityEngine
{
	public class AudioClip : Object {}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public void Play() {}
		public void Stop() {}
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}
}
