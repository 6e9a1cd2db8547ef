/*
 * Drives world time. A System.Threading.Timer fires once per real-time interval, and each tick
 * advances the shared WorldTimerData by one day and passes the new date to OnDayPassed. The
 * interval is one real day divided by the speed factor. Initialize starts ticking, SetSpeedFactor
 * changes the rate and restarts the timer, and Shutdown stops and disposes it. All three lock on
 * the TimerData instance so they do not interleave.
 */
using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.BaseLibrary.Exceptions;
using Melretec.ch.Firma.BaseLibrary.Loggers;
using System;
using System.Threading;
using System.Xml;

namespace Melretec.ch.Firma.Game.Worlds
{
    public class WorldTimer
    {
        /// <summary>
        /// 86,400,000 ms, which fits in an int.
        /// </summary>
        private const int NUMBER_OF_MS_PER_DAY = 1 * 24 * 60 * 60 * 1000; // 1 day in milliseconds
        private System.Threading.Timer? _timer;

        public WorldTimer(ILogger logger, WorldTimerData data)
        {
            Logger = logger;
            TimerData = data;
        }
        public delegate void DelegateTimer(DateTime date);
        public DelegateTimer OnDayPassed { get; set; }
        public ILogger Logger { get; }

        public WorldTimerData TimerData { get; }

        /// <summary>
        /// Created lazily and unscheduled (Infinite due time and period), so nothing ticks until
        /// StartTimer sets an interval. After Shutdown, the next access creates a fresh timer.
        /// </summary>
        private System.Threading.Timer Timer
        {
            get
            {
                if (_timer == null)
                {
                    _timer = new System.Threading.Timer(TickOccurred, null, Timeout.Infinite, Timeout.Infinite);
                }
                return _timer;
            }
        }


        /// <summary>
        /// Runs as a thread-pool callback outside the lock taken by Initialize and SetSpeedFactor;
        /// the day increment itself is locked inside IncrementOneDay. With no subscriber set, the
        /// date is advanced and logged only.
        /// </summary>
        private void TickOccurred(object? state)
        {
            //A tick is equal to one day of world time
            var newTime = TimerData.IncrementOneDay();

            Logger.WriteLog(ILogger.LoggingLevel.Info, "New day: " + newTime.ToIsoDate());

            OnDayPassed?.Invoke(newTime);
        }
        public void Initialize()
        {
            lock (TimerData)
            {
                StartTimer();
            }
        }

        public void SetSpeedFactor(int speedFactor)
        {
            // Only zero is rejected. A negative factor is stored and makes GetTickInterval return
            // Infinite, which pauses the timer.
            if (speedFactor == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(speedFactor), "Speed factor must be greater than zero.");
            }

            lock (TimerData)
            {
                TimerData.SpeedFactor = speedFactor;

                StartTimer();
            }
        }

        /// <summary>
        /// Only reloads the data. The running timer keeps its old interval until StartTimer runs
        /// again through Initialize or SetSpeedFactor.
        /// </summary>
        public void ReadFromXml(System.Xml.XmlNode xmlNode)
        {
            TimerData.ReadFromXml(xmlNode);

            Logger.WriteLog(ILogger.LoggingLevel.Debug, $"World timer initialized with speed factor: {TimerData.SpeedFactor}");
        }


        public void WriteToXml(XmlWriter xmlWriter)
        {
            TimerData.WriteToXml(xmlWriter);
        }

        public void Shutdown()
        {
            lock (TimerData)
            {
                StopTimer();
                _timer?.Dispose();
                _timer = null;
            }
        }

        private void StopTimer()
        {
            Timer.Change(Timeout.Infinite, Timeout.Infinite);
            Logger.WriteLog(ILogger.LoggingLevel.Info, "World timer stopped.");
        }

        private int GetTickInterval()
        {
            if (TimerData.SpeedFactor <= 0)
            {
                return Timeout.Infinite; // Disable timer if speed factor is zero or negative
            }

            // For example, a factor of 1 gives 86,400,000 ms per game day, and 24 gives 3,600,000
            // ms, one game day per real hour. Integer division drops any remainder.
            return NUMBER_OF_MS_PER_DAY / TimerData.SpeedFactor;
        }

        private void StartTimer()
        {
            var tickInterval = GetTickInterval();
            // Due time and period are equal, so after a restart the first new day comes one full
            // interval later.
            Timer.Change(tickInterval, tickInterval);
            Logger.WriteLog(ILogger.LoggingLevel.Debug, "World timer started with wait time of " + tickInterval.MillisecondsToString() + " per day");
        }
    }
}
