/*
 * Tests both outgoing message paths: WCF calls to an OPC server hosted inside the test, and
 * packets written to a message-server window. The OPC test lets WCFMessaging send aliases and
 * readings to a hosted server. It then closes the host and opens a new one, and expects tags and
 * announced loggers to be sent again. The IPC test points the window directory at a temp folder,
 * where a file stands for the window and each message becomes one line of it.
 */
extern alias QuaveToServer;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading;
using CalvaRa.Communications;
using QuaveTo;
using VelleNix.Communications;
using OPCServer = QuaveToServer::QuaveTo.OPCServer;
using Xunit;

namespace CalvaRa.Tests
{
    public class MessagingTests
    {
        /// <summary>
        /// The server opened after the outage listens on this same address.
        /// </summary>
        private const string Address = "http://localhost:8735/QuaveTo";

        private static ServiceHost Host(OPCServer server)
        {
            ServiceHost host = new ServiceHost(server);
            host.AddServiceEndpoint(typeof(QuaveToServer::IIPCDataSent), new BasicHttpBinding(), Address);
            host.Open();
            return host;
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Polls until the condition holds and fails after 20 seconds; it is used where a
            // result can come later than the call that causes it.
            Assert.True(SpinWait.SpinUntil(condition, 20000), "timed out waiting");
        }

        private static DeviceAlias NewAlias(string serial, string name)
        {
            return new DeviceAlias { SerialNumber = serial, Alias = name, ChannelUnits = new List<ChannelUnit> { new ChannelUnit { ChannelName = "Temperature", DisplayUnit = VelleNix.Units.UnitBase.DegreesCelsius } } };
        }

        [Fact]
        public void AliasesAndReadingsReachTheOPCServerAndTagsComeBackAfterAnOutage()
        {
            OPCServer server = new OPCServer(TextWriter.Null);
            ServiceHost host = Host(server);
            DeviceAlias tank = NewAlias("W1", "Tank");
            DeviceAlias well = NewAlias("W2", "Well");
            try
            {
                Alias.Aliases.Add(tank);
                // Forces WCFMessaging's static constructor to run now, after Tank is in the list;
                // the wait that follows shows that the Tank tag reaches the server.
                RuntimeHelpers.RunClassConstructor(typeof(WCFMessaging).TypeHandle);
                WaitFor(() => server.Tags.ContainsKey("Tank"));

                WCFMessaging.Announce("W1", 2);
                // SendData returns whether the values were taken, so it is retried until the
                // server answers; the null reading arrives as null.
                WaitFor(() => WCFMessaging.SendData("W1", new double?[] { 1.5, null }, OPCQuality.GOOD, DateTime.Now));
                Assert.Equal(new double?[] { 1.5, null }, server.Values["W1"]);
                // A count that does not match the announced channels is refused.
                Assert.False(WCFMessaging.SendData("W1", new double?[] { 1.5 }, OPCQuality.GOOD, DateTime.Now));

                Alias.Aliases.Remove(tank);
                // Removing an alias drops its tag at once, with no wait.
                Assert.False(server.Tags.ContainsKey("Tank"));

                host.Close();
                // With the host closed, sends are retried until one of them reports failure.
                WaitFor(() => !WCFMessaging.SendData("W1", new double?[] { 1.5, null }, OPCQuality.GOOD, DateTime.Now));
                // This alias is added during the outage and must still reach the next server.
                Alias.Aliases.Add(well);

                server = new OPCServer(TextWriter.Null);
                host = Host(server);
                WaitFor(() => server.Tags.ContainsKey("Well"));
                // The logger announced before the outage is announced to the new server too.
                WaitFor(() => WCFMessaging.SendData("W1", new double?[] { 1.5, null }, OPCQuality.GOOD, DateTime.Now));
            }
            finally
            {
                WCFMessaging.RemoveItem("W1");
                Alias.Aliases.Remove(tank);
                Alias.Aliases.Remove(well);
                host.Close();
            }
        }

        [Fact]
        public void PacketsReachTheMessageServerWindowAsWrapperMessagesOf255AtMost()
        {
            string dir = Path.Combine(Path.GetTempPath(), "calvara-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("USER32_WINDOW_DIR", dir);
            string window = Path.Combine(dir, "MTX-MessageServer");
            IPCMessaging ipc = null;
            // The singleton is created on the Ui thread.
            Ui.Run(() => ipc = IPCMessaging.Instance);

            // With no window file present, the send fails and no file is created, so the test then
            // creates the file to stand for an open window.
            Assert.False(ipc.SendIPCPacket(new byte[] { 9 }));
            Assert.False(File.Exists(window));

            File.WriteAllText(window, string.Empty);
            Assert.True(ipc.SendIPCPacket(new byte[] { 1, 2 }));
            WaitFor(() => File.ReadAllLines(window).Length == 1);
            DateTime first = DateTime.Now;
            Assert.True(ipc.SendIPCPacket(new List<byte[]> { new byte[] { 3 }, new byte[] { 4, 5 } }));
            WaitFor(() => File.ReadAllLines(window).Length == 2);

            string[] lines = File.ReadAllLines(window);
            // In these lines the second number is one count byte, plus the packet bytes, plus two
            // trailing zero bytes: 1 + 2 + 2 = 5 here, 1 + 255 + 2 = 258 for the first 255
            // one-byte packets, and 1 + 45 + 2 = 48 for the remaining 45.
            Assert.Equal("4 5 01 01 02 00 00", lines[0]);
            Assert.Equal("4 6 02 03 04 05 00 00", lines[1]);
            Assert.True(DateTime.Now - first > TimeSpan.FromSeconds(1.5), "the second message came before the send pause");

            // The count byte holds 255 packets; the rest follow in the next message.
            Assert.True(ipc.SendIPCPacket(Enumerable.Repeat(new byte[] { 7 }, 300).ToList()));
            WaitFor(() => File.ReadAllLines(window).Length == 4);
            lines = File.ReadAllLines(window);
            Assert.StartsWith("4 258 ff 07 ", lines[2]);
            Assert.StartsWith("4 48 2d 07 ", lines[3]);
        }
    }
}
