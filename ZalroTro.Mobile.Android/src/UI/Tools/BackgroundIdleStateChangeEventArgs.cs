/*
 * Event data describing a change in background or idle state: the current mode, the timestamps
 * captured for the earlier event, and which kind of change happened.
 */
using System;
using System.Diagnostics;
using ZalroTro.Mobile.Android.UI.Tools.Locations;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    public class BackgroundIdleStateChangeEventArgs
    {
        public SingletonMode CurrentMode { get; set; }

        public EventTimes PreviousTime { get; set; }

        public ChangeType Type { get; set; }

        public enum ChangeType
        {
            NoChange = 0x0,

            ModeChange = 0x1,

            IdleElapsed = 0x2
        }

        public class EventTimes
        {
            public DateTimeOffset DateTimeOffset { get; set; }

            public Stopwatch Stopwatch { get; set; }

            /// <summary>
            /// Takes the wall-clock time and starts a stopwatch together. The pair keeps when the
            /// event happened and can later measure how much time has passed since it.
            /// </summary>
            public static EventTimes New()
            {
                return new EventTimes
                {
                    DateTimeOffset = DateTimeOffset.Now,
                    Stopwatch = Stopwatch.StartNew()
                };
            }
        }
    }
}
