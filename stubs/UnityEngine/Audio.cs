// Stand-in for Unity's audio: clips are placeholders; an AudioSource keeps its state and plays nothing.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		bool playing;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying => playing && clip != null;
		public void Play() => playing = true;
		public void Stop() => playing = false;
		public void Pause() => playing = false;
		public void UnPause() => playing = true;
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
}
