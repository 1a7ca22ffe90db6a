// Stand-in for the maker's device library VelleNix: the wireless loggers, simulated. A started
// logger takes a reading every ReadingRate seconds from a simple simulated sensor per channel.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using VelleNix.Units;

namespace VelleNix
{
    public class Device
    {
        public string ID { get; set; }

        public string SerialNumber { get; set; }

        public class ReadingRateInfo
        {
            public ReadingRateInfo(uint seconds)
            {
                Seconds = seconds;
            }

            public uint Seconds { get; private set; }

            /// <summary>
            /// "5 Seconds", "1 Minute", "2 Hours".
            /// </summary>
            public override string ToString()
            {
                uint count = Seconds;
                string name = "Second";
                if (Seconds % 3600 == 0)
                {
                    count = Seconds / 3600;
                    name = "Hour";
                }
                else if (Seconds % 60 == 0)
                {
                    count = Seconds / 60;
                    name = "Minute";
                }
                return count + " " + name + (count == 1 ? "" : "s");
            }
        }
    }

    public class Device_2000Series : Device
    {
        private static readonly List<ReadingRateInfo> readingRates = new List<ReadingRateInfo>
        {
            new ReadingRateInfo(1), new ReadingRateInfo(2), new ReadingRateInfo(5), new ReadingRateInfo(10),
            new ReadingRateInfo(30), new ReadingRateInfo(60), new ReadingRateInfo(300), new ReadingRateInfo(600),
            new ReadingRateInfo(1800), new ReadingRateInfo(3600),
        };

        public class WirelessStatusInfo
        {
            public ushort SlowUpdateInterval { get; set; }
        }

        public List<ReadingRateInfo> SupportedReadingRates
        {
            get { return readingRates; }
        }

        public ReadingRateInfo ReadingRate { get; set; }

        public WirelessStatusInfo WirelessStatus { get; private set; } = new WirelessStatusInfo();

        public bool IsWrapEnabled { get; set; }

        /// <summary>
        /// A copy of the logger's settings; its WirelessStatus is its own.
        /// </summary>
        public object Clone()
        {
            Device_2000Series copy = (Device_2000Series)MemberwiseClone();
            copy.WirelessStatus = new WirelessStatusInfo { SlowUpdateInterval = WirelessStatus.SlowUpdateInterval };
            return copy;
        }
    }

    public class Channel
    {
        public string Name { get; set; }

        public UnitBase Unit { get; set; }
    }

    public class Reading
    {
        public DateTime Time { get; set; }

        public double?[] Values { get; set; }

        /// <summary>
        /// The raw reading packet (the stand-in's layout): serial length, serial (ASCII), channel
        /// count, then each value as a little-endian float.
        /// </summary>
        public byte[] Packet { get; set; }
    }

    public class DownloadResult
    {
        public byte[] ModelInfo { get; set; }

        public byte[] Configuration { get; set; }

        public byte[] Data { get; set; }
    }

    public class MiWiDevice : Device_2000Series
    {
        /// <summary>
        /// Readings a logger's memory holds.
        /// </summary>
        public const int MemorySize = 4096;

        private readonly object padlock = new object();
        private readonly List<Reading> memory = new List<Reading>();
        private Timer timer;
        private DateTime startTime;

        public ulong Address { get; set; }

        public List<Channel> Channels { get; set; } = new List<Channel>();

        public bool IsBusy { get; private set; }

        public bool IsRunning
        {
            get { return timer != null; }
        }

        public Reading LastReading { get; private set; }

        /// <summary>
        /// Raised on a worker thread for each reading a running logger takes.
        /// </summary>
        public event EventHandler<Reading> ReadingReceived;

        /// <summary>
        /// Takes the settings' reading rate, update interval and wrap flag and sets the logger
        /// running; clearMemory erases the readings kept so far.
        /// </summary>
        public void StartRealtime(Device_2000Series settings, bool clearMemory)
        {
            lock (padlock)
            {
                ReadingRate = settings.ReadingRate;
                WirelessStatus.SlowUpdateInterval = settings.WirelessStatus.SlowUpdateInterval;
                IsWrapEnabled = settings.IsWrapEnabled;
                if (clearMemory)
                {
                    memory.Clear();
                }
                Stop();
                startTime = DateTime.Now;
                int period = (int)ReadingRate.Seconds * 1000;
                timer = new Timer(state => TakeReading(), null, period, period);
            }
        }

        public void Stop()
        {
            lock (padlock)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
        }

        private void TakeReading()
        {
            Reading reading = new Reading { Time = DateTime.Now, Values = new double?[Channels.Count] };
            double minutes = (reading.Time - startTime).TotalMinutes;
            for (int i = 0; i < Channels.Count; i++)
            {
                // A slow sine around a room value, each channel in its own phase.
                double center = Channels[i].Unit == UnitBase.PercentRH ? 45 : 21;
                double amplitude = Channels[i].Unit == UnitBase.PercentRH ? 10 : 2;
                double value = center + amplitude * Math.Sin(minutes / 5 + i);
                if (Channels[i].Unit != UnitBase.PercentRH)
                {
                    value = Unit.GetUnitFromBase(UnitBase.DegreesCelsius).Convert(value, Unit.GetUnitFromBase(Channels[i].Unit));
                }
                reading.Values[i] = Math.Round(value, 2);
            }
            reading.Packet = MakePacket(reading);

            lock (padlock)
            {
                if (memory.Count >= MemorySize)
                {
                    if (!IsWrapEnabled)
                    {
                        Stop();
                        return;
                    }
                    memory.RemoveAt(0);
                }
                memory.Add(reading);
                LastReading = reading;
            }
            ReadingReceived?.Invoke(this, reading);
        }

        private byte[] MakePacket(Reading reading)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write((byte)SerialNumber.Length);
            writer.Write(Encoding.ASCII.GetBytes(SerialNumber));
            writer.Write((byte)reading.Values.Length);
            foreach (double? value in reading.Values)
            {
                writer.Write(value.HasValue ? (float)value.Value : float.NaN);
            }
            return stream.ToArray();
        }

        /// <summary>
        /// Reads the logger's memory: model info, configuration and the stored readings (each its
        /// time as Unix seconds, then a float a channel). progress gets 0 to 100; the logger is
        /// busy meanwhile.
        /// </summary>
        public DownloadResult Download(Action<int> progress)
        {
            Reading[] readings;
            lock (padlock)
            {
                if (IsBusy)
                {
                    throw new InvalidOperationException("Logger " + SerialNumber + " is busy.");
                }
                IsBusy = true;
                readings = memory.ToArray();
            }
            try
            {
                DownloadResult result = new DownloadResult
                {
                    ModelInfo = Encoding.ASCII.GetBytes("RF2000;" + SerialNumber + ";" + ID + ";" + Channels.Count),
                };

                MemoryStream config = new MemoryStream();
                BinaryWriter writer = new BinaryWriter(config);
                writer.Write(ReadingRate == null ? 0u : ReadingRate.Seconds);
                writer.Write(WirelessStatus.SlowUpdateInterval);
                writer.Write(IsWrapEnabled);
                writer.Write((byte)Channels.Count);
                foreach (Channel channel in Channels)
                {
                    writer.Write((byte)channel.Unit);
                }
                result.Configuration = config.ToArray();

                MemoryStream data = new MemoryStream();
                writer = new BinaryWriter(data);
                for (int i = 0; i < readings.Length; i++)
                {
                    writer.Write((uint)(readings[i].Time.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalSeconds);
                    foreach (double? value in readings[i].Values)
                    {
                        writer.Write(value.HasValue ? (float)value.Value : float.NaN);
                    }
                    // The radio link moves a reading in about 2 ms.
                    Thread.Sleep(2);
                    progress((i + 1) * 100 / (readings.Length + 1));
                }
                result.Data = data.ToArray();
                progress(100);
                return result;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
