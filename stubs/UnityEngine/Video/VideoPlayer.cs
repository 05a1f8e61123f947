// Stand-in for Unity's VideoPlayer: Prepare() makes it prepared at once; Play() marks it playing; nothing is shown.
namespace UnityEngine.Video
{
	public class VideoClip : Object
	{
		public double length => 1.0;
		public uint width => 1280;
		public uint height => 720;
	}

	public class VideoPlayer : Behaviour
	{
		public VideoClip clip { get; set; }
		public bool isLooping { get; set; }
		public Camera targetCamera { get; set; }
		public bool isPrepared { get; private set; }
		public bool isPlaying { get; private set; }
		public Texture texture => isPrepared && clip != null ? new Texture { width = (int)clip.width, height = (int)clip.height } : null;
		public void Prepare() => isPrepared = true;
		public void Play() { isPrepared = true; isPlaying = true; }
		public void Stop() => isPlaying = false;
	}
}
