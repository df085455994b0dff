// Stand-in of the Unity engine: VideoPlayer (nothing is decoded or shown). A played video runs on the
// game's scaled time: after its clip's length it stops, or wraps when looping, and raises
// loopPointReached during the next frame's Update. A url's video (no video file is read) has the
// length in seconds written in the text file beside it, the url's path with ".length" added ('#' lines
// are comments), at 30 frames a second; without that file its length is 0, so it ends at once.
// Prepare makes it prepared at once; prepareCompleted and started are raised in the next Update.
using System.Globalization;
using System.IO;

namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event EventHandler loopPointReached;
        /// <summary>Never raised: nothing is read, so nothing fails.</summary>
        public event ErrorEventHandler errorReceived;

        bool _prepared, _playing;
        double _time;
        float _lastSync;
        int _pendingLoops;
        bool _pendingPrepared, _pendingStarted;

        public VideoSource source { get; set; } = VideoSource.VideoClip;
        public VideoClip clip { get; set; }
        public string url { get; set; } = string.Empty;
        public RenderTexture targetTexture { get; set; }
        public bool isLooping { get; set; }

        VideoClip _urlClip;

        VideoClip CurrentClip
        {
            get
            {
                if (source == VideoSource.VideoClip) return clip;
                if (_urlClip == null || _urlClip.name != url) _urlClip = new VideoClip { name = url, length = LengthBeside(url) };
                return _urlClip;
            }
        }

        static double LengthBeside(string url)
        {
            string file = (url.StartsWith("file://") ? url.Substring("file://".Length) : url) + ".length";
            if (!File.Exists(file)) return 0.0;
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Trim().Length > 0 && !line.StartsWith("#")) return double.Parse(line, CultureInfo.InvariantCulture);
            }
            return 0.0;
        }

        public double length { get { return CurrentClip != null ? CurrentClip.length : 0.0; } }
        public ulong frameCount { get { return CurrentClip != null ? CurrentClip.frameCount : 0UL; } }
        double FrameRate { get { return CurrentClip != null ? CurrentClip.frameRate : 0.0; } }

        public bool isPrepared { get { return _prepared; } }
        public bool isPlaying { get { Sync(); return _playing; } }

        public double time
        {
            get { Sync(); return _time; }
            set { Sync(); _time = System.Math.Max(0.0, value); }
        }

        /// <summary>The frame shown now, -1 before the video is prepared.</summary>
        public long frame
        {
            get
            {
                if (!_prepared) return -1;
                Sync();
                return (long)System.Math.Floor(_time * FrameRate + 1e-6);
            }
        }

        void Sync()
        {
            float now = Time.time;
            float dt = now - _lastSync;
            _lastSync = now;
            if (!_playing) return;
            if (dt > 0f) _time += dt;
            double len = length;
            if (_time >= len)
            {
                _pendingLoops++;
                if (isLooping && len > 0.0) _time %= len;
                else { _time = len; _playing = false; }
            }
        }

        public void Prepare()
        {
            if (_prepared) return;
            _prepared = true;
            _pendingPrepared = true;
        }

        /// <summary>Plays from where it is (from the start once it has ended).</summary>
        public void Play()
        {
            Sync();
            if (_playing) return;
            Prepare();
            if (_time >= length) _time = 0.0;
            _playing = true;
            _pendingStarted = true;
            Sync();
        }

        public void Pause()
        {
            Sync();
            _playing = false;
        }

        /// <summary>Stops, goes back to the start and lets go of the preparation, as in the engine.</summary>
        public void Stop()
        {
            _playing = false;
            _prepared = false;
            _time = 0.0;
            _pendingLoops = 0;
            _pendingPrepared = _pendingStarted = false;
        }

        // Player loop message: raises the events due since the last frame.
        void Update()
        {
            Sync();
            if (_pendingPrepared) { _pendingPrepared = false; prepareCompleted?.Invoke(this); }
            if (_pendingStarted) { _pendingStarted = false; started?.Invoke(this); }
            while (_pendingLoops > 0) { _pendingLoops--; loopPointReached?.Invoke(this); }
        }
    }

    public enum VideoSource { VideoClip = 0, Url = 1 }
}
