using System;
using Un4seen.Bass;

namespace dralaria
{
    /// <summary>
    /// Global clock driven by Tick; Beat fires every four beats, so at 120 BPM BeatTime is 0.5 s
    /// and Beat fires every 2 s.
    /// </summary>
    public class Timing
    { 
        public static event EventHandler Beat;
        public static float BeatTime;
        private static float beatTimer;
        public static int BeatCount = 0;
        public static float Delta;
        public static float Total { get; private set; }
        public static float BPM;

        public static void Init(float bpm)
        {
            BeatTime = (60f / bpm);
            BPM = bpm;
        }

        public static void Tick(double deltaTime)
        {
            Delta = (float)deltaTime;
            Total += Delta;
            beatTimer += Delta;
            if (beatTimer >= BeatTime * 4)
            {
                BeatCount++;
                OnBeat(EventArgs.Empty);
                // The timer is reset to zero instead of having the period subtracted, so the
                // leftover part of the frame is lost and beats drift slightly late.
                beatTimer = 0;
            }
        }

        public static void Reset()
        {
            Total = beatTimer = 0;
        }

        protected static void OnBeat(EventArgs e)
        {
            if (Beat != null)
                Beat(null, e);
        }
    }
}
