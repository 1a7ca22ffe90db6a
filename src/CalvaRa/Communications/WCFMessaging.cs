/*
 * Keeps one IPC client connection open and sends device announcements, removals and readings over
 * it. A background thread reconnects and pings about once a second. Client calls, AnnouncedTags
 * and SentAliases are used under Padlock, and a non-critical exception from a call only sets
 * ClientOnline to false. The worker's next pass then aborts that client, opens a new one and
 * announces every tag in AnnouncedTags again. Aliases from Alias.Aliases are announced as tags
 * under their alias name, and list changes keep SentAliases and the server in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaveTo;
using System.Threading;
using System.ComponentModel;
using System.ServiceModel;
using VelleNix;

namespace CalvaRa.Communications
{
    /// <summary>
    /// Class used to manage the IPC layer
    /// </summary>
    static internal class WCFMessaging
    {
        static private Thread _sendThread;
        static private IPCDataSentClient _sendClient;
        static private object Padlock;
        static private bool _clientOnline;
        /// <summary>
        /// Logs only on a real change; assigning the current value returns early, so repeated
        /// failures print one line.
        /// </summary>
        static private bool ClientOnline { get { return _clientOnline; } set { if (_clientOnline == value) return; _clientOnline = value; Console.WriteLine("Client went " + (value ? "online" : "offline")); } }

        /// <summary>
        /// Field initializers, including AnnouncedTags, run before this body. A non-critical
        /// exception from any step is swallowed, and the steps after it in the try block are then
        /// skipped.
        /// </summary>
        static WCFMessaging()
        {
            Padlock = new object();
            _sentAliases = new List<DeviceAlias>();
            try
            {
                Alias.Aliases.ListChanged += Aliases_ListChanged;
                
                _sendClient = new IPCDataSentClient();
                _sendThread = new Thread(Work);
                // As a background thread, its endless loop does not keep the process alive.
                _sendThread.IsBackground = true;
                _sendThread.Start();
            }
            // Ignore non-critical errors
            catch (Exception ex)
            {
                if (Utils.IsCriticalException(ex))
                    throw;
            }
        }

        private class AnnounceTuple
        {
            public string Serial { get; set; }
            public int Channels { get; set; }
        }

        /// <summary>
        /// Each pass first reconnects if offline, then pings under the lock, and a failed ping sets
        /// ClientOnline to false so that the next pass rebuilds the client. Example: the server
        /// stops, the ping fails on one pass, Open fails on the next, and the client stays offline,
        /// retrying every second.
        /// </summary>
        private static void Work()
        {
            // Send device alive requests at regular intervals i.e. 1 second
            while (true)
            {
                CheckConnection();

                lock (Padlock)
                {
                    if (ClientOnline)
                    {
                        try { _sendClient.Ping(); }
                        catch (Exception ex)
                        {
                            if (Utils.IsCriticalException(ex))
                                throw ex;
                            ClientOnline = false;
                        }
                    }
                }
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// ClientOnline starts false, so the first pass aborts the constructor's unopened client
        /// and opens a new one. If Open throws, the flag stays false and the whole attempt repeats
        /// on the next pass.
        /// </summary>
        private static void CheckConnection()
        {
            try
            {
                lock (Padlock)
                {
                if (!ClientOnline)
                {
                    _sendClient.Abort();
                    _sendClient = new IPCDataSentClient();
                    _sendClient.Open();
                    ClientOnline = true;
                    // A new connection may reach a server that knows none of the loggers and
                    // aliases, so every one is announced again.
                    foreach (KeyValuePair<string, int> tag in AnnouncedTags.ToList())
                        Announce(tag.Key, tag.Value);
                    // Aliases already in SentAliases are skipped here. They were announced again
                    // in the loop above, because Announce also recorded them in AnnouncedTags.
                    InitAliasing();
                }
                }
            }
            catch (Exception ex)
            {
                if (Utils.IsCriticalException(ex))
                    throw ex;
                ClientOnline = false;
            }
        }

        private class SendDataTuple
        {
            public string Serial { get; set; }
            public double[] Values { get; set; }
            public DateTime Time { get; set; }
        }

        /// <summary>
        /// The check outside the lock is a quick exit. The result is the client's own Send result,
        /// or false when offline or when a non-critical exception sets ClientOnline to false.
        /// </summary>
        static internal bool SendData(string serial, double?[] value, OPCQuality quality, DateTime sendTime)
        {
            if (!ClientOnline)
                return false;
            bool success = false;
            lock (Padlock)
            {
                try { success = _sendClient.Send(serial, value, quality, sendTime); }
                catch (Exception ex)
                {
                    if (Utils.IsCriticalException(ex))
                        throw ex;
                    ClientOnline = false;
                }
            }
            return success;
        }

        /// <summary>
        /// The tag is forgotten even while offline, so a later reconnect will not announce it
        /// again. The server is told only when online.
        /// </summary>
        static internal void RemoveItem(string serial)
        {
            lock (Padlock)
            {
                AnnouncedTags.Remove(serial);
                if (!ClientOnline)
                    return;
                try { _sendClient.DeviceRemoved(serial); }
                catch (Exception ex)
                {
                    if (Utils.IsCriticalException(ex))
                        throw ex;
                    ClientOnline = false;
                }
            }
        }

        static internal void Announce(string serial, int channelCount)
        {
            // Kept even while offline, so the next connection announces it.
            lock (Padlock)
            {
                // A serial already present gets its count overwritten, so announcing again with a
                // new count replaces the old one.
                AnnouncedTags[serial] = channelCount;
                if (!ClientOnline)
                    return;
                try { _sendClient.DeviceAppeared(serial, channelCount); }
                catch (Exception ex)
                {
                    if (Utils.IsCriticalException(ex))
                        throw ex;
                    ClientOnline = false;
                }
            }
        }

        private static void InitAliasing()
        {
            // A copy, since the window's thread may change the list meanwhile.
            UpdateAliases(Alias.Aliases.ToList());
        }

        /// <summary>
        /// Announces each alias with its alias name as the serial and its ChannelUnits count as the
        /// channel count, and records what was sent in SentAliases. Both callers hold Padlock, and
        /// the Announce calls take it again on the same thread, which C# lock allows.
        /// </summary>
        private static void UpdateAliases(IList<DeviceAlias> aliases)
        {
            foreach (var alias in aliases)
            {
                var existing = SentAliases.FirstOrDefault(val => val.Alias == alias.Alias);
                if (existing != null)
                {
                    // We only need to update aliases if the serial changes
                    if (existing.SerialNumber == alias.SerialNumber)
                    {
                        System.Console.WriteLine("Doing nothing, alias already exists: " + alias);
                        continue;
                    }
                    // We have to remove the old alias and sent the new one, in case the counts are different
                    System.Console.WriteLine("Re-announcing alias: " + alias);
                    Announce(alias.Alias, alias.ChannelUnits.Count);
                    // Replacing the record makes later comparisons use the new serial.
                    SentAliases.Remove(existing);
                    SentAliases.Add(alias.Clone());
                }
                else
                {
                    System.Console.WriteLine("Announcing alias: " + alias);
                    Announce(alias.Alias, alias.ChannelUnits.Count);
                    SentAliases.Add(alias.Clone());
                }
            }
        }

        static void Aliases_ListChanged(object sender, ListChangedEventArgs e)
        {
            // SentAliases is shared with the worker thread, which updates it on a reconnect.
            lock (Padlock)
            {
                // New aliases, and aliases whose serial has changed, are announced first; the
                // names left out of the list are dropped below.
                UpdateAliases(sender as IList<DeviceAlias>);

                // Now remove any aliases which are in the sent list but not in the supplied list
                var remove = SentAliases.Where(val => !((sender as IList<DeviceAlias>).Select(val2 => val2.Alias).Contains(val.Alias))).ToArray();
                // ToArray fixes the removal set before the loop, so SentAliases can be changed
                // while it is walked.
                if (remove.Length > 0)
                {
                    foreach (var alias in remove)
                    {
                        System.Console.WriteLine("Removing unused alias: " + alias);
                        SentAliases.Remove(alias);
                        // Also removes the tag from AnnouncedTags, so a reconnect will not
                        // announce it again.
                        RemoveItem(alias.Alias);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the same list instance that the class changes under Padlock.
        /// </summary>
        static public List<DeviceAlias> SentAliases { get { return _sentAliases; } }
        // The channel count of each tag announced and not removed.
        private static readonly Dictionary<string, int> AnnouncedTags = new Dictionary<string, int>();
        private static List<DeviceAlias> _sentAliases;
    }
}
