// Stand-in for Unity's Timeline player: a director only advances its time while playing, at the
// speed set on its graph's root playable, and pauses at the end. No tracks are evaluated.
namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public class PlayableDirector : Behaviour, ITicker
    {
        public double time;
        [System.NonSerialized] double speed = 1;
        [System.NonSerialized] PlayState playState = PlayState.Paused;

        /// <summary>The timeline's length in seconds; the host sets it.</summary>
        public double duration { get; set; }
        public PlayState state { get { return playState; } }
        public PlayableGraph playableGraph { get { return new PlayableGraph(this); } }

        public void Play()
        {
            playState = PlayState.Playing;
            speed = 1;
        }

        internal void SetSpeed(double value) { speed = value; }

        void ITicker.Tick(float dt)
        {
            if (playState != PlayState.Playing) return;
            time += dt * speed;
            if (time >= duration)
            {
                time = duration;
                playState = PlayState.Paused;
            }
        }
    }

    public struct PlayableGraph
    {
        readonly PlayableDirector director;
        internal PlayableGraph(PlayableDirector director) { this.director = director; }
        public Playable GetRootPlayable(int index) { return new Playable(director); }
    }

    public struct Playable
    {
        readonly PlayableDirector director;
        internal Playable(PlayableDirector director) { this.director = director; }
        public void SetSpeed(double value) { director?.SetSpeed(value); }
    }
}
