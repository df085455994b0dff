// Stand-in of the Unity engine: VideoClip (length and frame rate kept as values; there are no frames).
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        /// <summary>Length in seconds.</summary>
        public double length { get; set; }
        public double frameRate { get; set; } = 30.0;
        public ulong frameCount { get { return (ulong)System.Math.Round(length * frameRate); } }
    }
}
