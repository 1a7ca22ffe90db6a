// Stand-in for the OPC server that exposes the loggers' readings as tags: hosts IIPCDataSent,
// keeps the tags announced to it and their last values, and prints a line for each call.
// Usage: QuaveTo.exe [address]   (default http://localhost:8733/QuaveTo)
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Threading;

namespace QuaveTo
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class OPCServer : IIPCDataSent
    {
        private readonly object padlock = new object();
        private readonly TextWriter log;

        public OPCServer(TextWriter log)
        {
            this.log = log;
        }

        /// <summary>
        /// The channel count of each tag announced.
        /// </summary>
        public Dictionary<string, int> Tags { get; } = new Dictionary<string, int>();

        /// <summary>
        /// The last values accepted for each tag.
        /// </summary>
        public Dictionary<string, double?[]> Values { get; } = new Dictionary<string, double?[]>();

        public void DeviceAppeared(string tagID, int channelCount)
        {
            lock (padlock)
            {
                Tags[tagID] = channelCount;
                log.WriteLine("appeared {0}: {1} channels", tagID, channelCount);
            }
        }

        public void DeviceRemoved(string tagID)
        {
            lock (padlock)
            {
                Tags.Remove(tagID);
                Values.Remove(tagID);
                log.WriteLine("removed {0}", tagID);
            }
        }

        public bool Send(string tagID, double?[] tagValue, OPCQuality quality, DateTime arrivalTime)
        {
            lock (padlock)
            {
                int channels;
                bool accepted = tagValue != null && Tags.TryGetValue(tagID, out channels) && channels == tagValue.Length;
                if (accepted)
                {
                    Values[tagID] = tagValue;
                }
                log.WriteLine("send {0}: {1} {2} {3:yyyy-MM-dd HH:mm:ss} {4}", tagID,
                    tagValue == null ? "" : string.Join(";", Array.ConvertAll(tagValue, v => v.HasValue ? v.Value.ToString() : "null")),
                    quality, arrivalTime, accepted ? "accepted" : "refused");
                return accepted;
            }
        }

        public void Ping()
        {
            log.WriteLine("ping");
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "http://localhost:8733/QuaveTo";
            ServiceHost host = new ServiceHost(new OPCServer(Console.Out));
            host.AddServiceEndpoint(typeof(IIPCDataSent), new BasicHttpBinding(), address);
            host.Open();
            Console.WriteLine("OPC server stand-in listening at " + address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
