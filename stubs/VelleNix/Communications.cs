// Stand-in for the maker's device library VelleNix: the USB base station and its network,
// simulated from a small data file (network.txt beside the program, or the file named by the
// environment variable VELLENIX_NETWORK). No file: no base station.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using VelleNix.Communications.MiWi;
using VelleNix.Units;

namespace VelleNix.Communications
{
    public class MiWiAddress
    {
        public MiWiAddress(ulong value)
        {
            Value = value;
        }

        public ulong Value { get; private set; }

        /// <summary>
        /// The eight bytes in hex, most significant first, joined by dashes.
        /// </summary>
        public string ToLongString()
        {
            return string.Join("-", BitConverter.GetBytes(Value).Reverse().Select(b => b.ToString("X2")));
        }
    }

    public class MiWiManager : IDisposable
    {
        private const int PollMilliseconds = 5000;
        private static readonly Random random = new Random();
        private readonly string path;
        private readonly object padlock = new object();
        private Timer timer;
        private bool checkedIn;

        private MiWiManager(string path)
        {
            this.path = path;
            NetworkBeacons = new List<RFC1000Beacon>();
            Devices = new List<MiWiDevice>();
        }

        public static string NetworkFile
        {
            get
            {
                return Environment.GetEnvironmentVariable("VELLENIX_NETWORK")
                    ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "network.txt");
            }
        }

        public MiWiAddress MyAddress { get; private set; }

        public string MyRevision { get; private set; }

        /// <summary>
        /// The repeaters the base station hears.
        /// </summary>
        public List<RFC1000Beacon> NetworkBeacons { get; private set; }

        public List<MiWiDevice> Devices { get; private set; }

        public event EventHandler<MiWiDevice> DeviceAppeared;
        public event EventHandler<MiWiDevice> DeviceRemoved;
        public event EventHandler<RFC1000Beacon> BeaconReceived;

        /// <summary>
        /// The base stations attached: one when the network file exists, else none.
        /// </summary>
        public static List<MiWiManager> FindManagers()
        {
            List<MiWiManager> managers = new List<MiWiManager>();
            if (File.Exists(NetworkFile))
            {
                MiWiManager manager = new MiWiManager(NetworkFile);
                manager.Read(false);
                managers.Add(manager);
            }
            return managers;
        }

        /// <summary>
        /// A second on, the loggers present check in; then the network file is read again now and
        /// then: loggers added to it appear, removed ones leave, and a beacon is heard.
        /// </summary>
        public void Start()
        {
            timer = new Timer(state => Poll(), null, 1000, PollMilliseconds);
        }

        private void Poll()
        {
            if (!checkedIn)
            {
                checkedIn = true;
                foreach (MiWiDevice device in Devices.ToArray())
                {
                    DeviceAppeared?.Invoke(this, device);
                }
            }
            else if (File.Exists(path))
            {
                Read(true);
            }
            RFC1000Beacon beacon = NetworkBeacons.Count > 0
                ? NetworkBeacons[random.Next(NetworkBeacons.Count)]
                : new RFC1000Beacon(MyAddress, MyRevision);
            beacon.Heard(-40 - random.Next(50));
            BeaconReceived?.Invoke(this, beacon);
        }

        private void Read(bool raiseEvents)
        {
            List<MiWiDevice> appeared = new List<MiWiDevice>();
            List<MiWiDevice> removed;
            lock (padlock)
            {
                List<MiWiDevice> listed = new List<MiWiDevice>();
                List<RFC1000Beacon> beacons = new List<RFC1000Beacon>();
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 0 || parts[0].StartsWith("#"))
                    {
                        continue;
                    }
                    switch (parts[0])
                    {
                        case "base":
                            MyAddress = new MiWiAddress(ParseAddress(parts[1]));
                            MyRevision = parts[2];
                            break;
                        case "repeater":
                            ulong repeater = ParseAddress(parts[1]);
                            beacons.Add(NetworkBeacons.FirstOrDefault(b => b.Address.Value == repeater)
                                ?? new RFC1000Beacon(new MiWiAddress(repeater), parts.Length > 2 ? parts[2] : ""));
                            break;
                        case "logger":
                            ulong address = ParseAddress(parts[3]);
                            MiWiDevice device = Devices.FirstOrDefault(d => d.Address == address);
                            if (device == null)
                            {
                                device = new MiWiDevice { SerialNumber = parts[1], ID = parts[2], Address = address };
                                device.Channels = parts.Skip(4).Select(ParseChannel).ToList();
                                appeared.Add(device);
                            }
                            listed.Add(device);
                            break;
                    }
                }
                removed = Devices.Except(listed).ToList();
                Devices = listed;
                NetworkBeacons = beacons;
            }
            if (raiseEvents)
            {
                foreach (MiWiDevice device in removed)
                {
                    device.Stop();
                    DeviceRemoved?.Invoke(this, device);
                }
                foreach (MiWiDevice device in appeared)
                {
                    DeviceAppeared?.Invoke(this, device);
                }
            }
        }

        private static ulong ParseAddress(string text)
        {
            return ulong.Parse(text, NumberStyles.HexNumber);
        }

        private static Channel ParseChannel(string text)
        {
            string[] parts = text.Split(':');
            UnitBase unit;
            switch (parts[1])
            {
                case "F": unit = UnitBase.DegreesFahrenheit; break;
                case "K": unit = UnitBase.Kelvin; break;
                case "RH": unit = UnitBase.PercentRH; break;
                default: unit = UnitBase.DegreesCelsius; break;
            }
            return new Channel { Name = parts[0], Unit = unit };
        }

        public void Dispose()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
            foreach (MiWiDevice device in Devices)
            {
                device.Stop();
            }
        }
    }

    /// <summary>
    /// The Silicon Labs CP2102 USB bridge: what this machine really has of its DLL and driver.
    /// </summary>
    public static class CP2102_USB
    {
        private static string DLLPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SiUSBXp.dll"); }
        }

        private const string DriverPath = "/sys/module/cp210x";

        public static bool DLLPresent
        {
            get { return File.Exists(DLLPath); }
        }

        public static string DLLVersionString
        {
            get { return FileVersionInfo.GetVersionInfo(DLLPath).FileVersion; }
        }

        public static bool DriverPresent
        {
            get { return Directory.Exists(DriverPath); }
        }

        public static string DriverVersionString
        {
            get
            {
                string version = Path.Combine(DriverPath, "version");
                return File.Exists(version) ? File.ReadAllText(version).Trim() : "cp210x (kernel " + Environment.OSVersion.Version + ")";
            }
        }
    }
}

namespace VelleNix.Communications.MiWi
{
    /// <summary>
    /// A beacon from a repeater (or the base station) on the network.
    /// </summary>
    public class RFC1000Beacon
    {
        public RFC1000Beacon(MiWiAddress address, string revision)
        {
            Address = address;
            Revision = revision;
        }

        public MiWiAddress Address { get; private set; }

        public string Revision { get; private set; }

        public DateTime LastHeard { get; private set; }

        public int SignalStrength { get; private set; }

        internal void Heard(int signalStrength)
        {
            LastHeard = DateTime.Now;
            SignalStrength = signalStrength;
        }

        public string GetInfoString()
        {
            return string.Format("RFC1000 beacon from {0}, revision {1}, heard {2:yyyy-MM-dd HH:mm:ss} at {3} dBm",
                Address.ToLongString(), Revision, LastHeard, SignalStrength);
        }
    }
}
