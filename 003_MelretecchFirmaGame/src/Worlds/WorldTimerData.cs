/*
 * Holds the world clock as a UTC timestamp, together with the speed factor that sets how many game
 * days pass per real day. Every access to the clock, including XML reading and writing, locks on
 * the instance, the same object WorldTimer locks on. The time is stored as an ISO string inside a
 * Timer element. Missing values fall back to the default speed or the current UTC time.
 */
using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.BaseLibrary.Configuration;
using Melretec.ch.Firma.BaseLibrary.Exceptions;
using Melretec.ch.Firma.BaseLibrary.Loggers;
using System;
using System.Xml;

namespace Melretec.ch.Firma.Game.Worlds
{
    public class WorldTimerData
    {
        private const string XML_ROOT_KEY = "Timer";
        private const string XML_SPEEDFACTOR_KEY = "SpeedFactor";
        private const string XML_CURRENT_TIME_KEY = "CurrentTime";

        public const int DEFAULT_SPEED_FACTOR = 1; // number of ticks per day

        public ILogger Logger { get; }
        /// <summary>
        /// Not guarded by the instance lock when set directly; WorldTimer sets it inside
        /// lock(TimerData).
        /// </summary>
        public int SpeedFactor { get; set; }

        /// <summary>
        /// Current UTC time of the world.
        /// </summary>
        private DateTime UtcTime { get; set; }

        public WorldTimerData(ILogger logger)
        {
            Logger = logger;
            SpeedFactor = DEFAULT_SPEED_FACTOR;
            UtcTime = DateTime.UtcNow;
        }

        public void ReadFromXml(XmlNode xmlNode)
        {
            lock (this)
            {
                // The Timer element itself is required, and if it is absent InvalidXmlConfig is
                // thrown. The two values inside it are optional.
                var timerNode = xmlNode.SelectSingleNode(XML_ROOT_KEY) ?? throw new InvalidXmlConfig("Timer node 'Timer' not found in XML configuration.");

                SpeedFactor = ReadSpeedFactor(timerNode);
                UtcTime = ReadCurrentTime(timerNode);
            }
        }

        public void WriteToXml(XmlWriter xmlWriter)
        {
            lock (this)
            {
                xmlWriter.WriteStartElement(XML_ROOT_KEY);
                xmlWriter.WriteElementString(XML_SPEEDFACTOR_KEY, SpeedFactor.ToString());
                xmlWriter.WriteElementString(XML_CURRENT_TIME_KEY, UtcTime.ToIso());
                xmlWriter.WriteEndElement();
            }
        }

        public DateTime GetGameTime()
        {
            lock (this)
            {
                return UtcTime;
            }
        }

        /// <summary>
        /// Advances exactly one calendar day under the lock and returns the value just stored.
        /// </summary>
        public DateTime IncrementOneDay()
        {
            lock (this)
            {
                UtcTime = UtcTime.AddDays(1);
                return UtcTime;
            }
        }

        /// <summary>
        /// Replaces the clock with the given value as-is; it is later written in ISO form.
        /// </summary>
        public void SetTime(DateTime gameTime)
        {
            lock (this)
            {
                UtcTime = gameTime;
            }
        }

        private static int ReadSpeedFactor(XmlNode xmlNode)
        {
            try
            {
                return ConfigurationLibrary.GetSingleIntValue(xmlNode, XML_SPEEDFACTOR_KEY);
            }
            catch (InvalidXmlConfig)
            {
                return DEFAULT_SPEED_FACTOR; // Default speed factor if not specified
            }
        }

        private static DateTime ReadCurrentTime(XmlNode xmlNode)
        {
            try
            {
                return ConfigurationLibrary.GetSingleUtcDateTimeValue(xmlNode, XML_CURRENT_TIME_KEY);
            }
            catch (InvalidXmlConfig)
            {
                // For example, a Timer element without CurrentTime restarts the world clock at the
                // moment of loading.
                return DateTime.UtcNow; // Default to current time if not specified
            }
        }
    }
}
