/*
 * Keeps one client connection to a message receiver alive from a background thread, and routes
 * device announcements, removals and data sends through it. The static constructor builds the
 * client and starts Work, which each second reconnects if the link is marked offline and otherwise
 * pings it. Every call on the client is made under Padlock. A non-critical exception from the
 * client only sets ClientOnline to false, so the next loop pass rebuilds the connection. Announced
 * devices and aliases are recorded in _announcedTags and _sentAliases, so a new connection can
 * replay all of them to a receiver that has no prior state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ComponentModel;

using System.Threading;

namespace CalvaRa.Communications
{
    internal static class WCFMessaging
    {
        /// <summary>
        /// Runs on first use of the class. Critical exceptions propagate; others are swallowed so
        /// the type still initializes.
        /// </summary>
        static WCFMessaging()
        {
            try
            {
                _sendClient = new IPCDataSentClient();
                _sendThread = new Thread(Work);
                // Marked as background so the endless loop in Work does not keep the process alive
                // at exit.
                _sendThread.IsBackground = true;
                _sendThread.Start();
                
            }
            catch (Exception ex)
            {
                if (VelleNix.Utils.IsCriticalException(ex)) throw;
            }
        }

        #region Send Thread

        private static Thread _sendThread;
        private static IPCDataSentClient _sendClient;
        /// <summary>
        /// Guards _sendClient, changes to the online flag and both tracking tables. Monitor locks
        /// are reentrant, so CheckConnection can call Announce and InitAliasing while it holds the
        /// lock.
        /// </summary>
        private static object Padlock = new object();

        private static bool _clientOnline = false;
        /// <summary>
        /// The setter logs only on a real change, so repeated failures while offline print nothing
        /// more.
        /// </summary>
        private static bool ClientOnline
        {
            get { return _clientOnline; }
            set
            {
                if (_clientOnline == value)
                    return;
                _clientOnline = value;
                Console.WriteLine("Client went " + (value ? "online" : "offline"));
            }
        }

        /// <summary>
        /// Never returns. The reconnect step runs before the ping, so a failed ping is retried as a
        /// full reconnect on the next pass, about a second later.
        /// </summary>
        private static void Work()
        {
            while (true)
            {
                CheckConnection();

                lock (Padlock)
                {
                    //check communications
                    if (ClientOnline)
                    {
                        try
                        {
                            _sendClient.Ping();
                        }
                        catch (Exception ex)
                        {
                            if (VelleNix.Utils.IsCriticalException(ex)) throw;
                            ClientOnline = false;
                        }
                    }
                }
                Thread.Sleep(1000);
            }
        }

        private static void CheckConnection()
        {
            try
            {
                lock (Padlock)
                {
                    if (!ClientOnline)
                    {
                        // Discards the previous channel before a new client is opened. If Open
                        // throws, the flag stays false and the next pass tries again.
                        _sendClient.Abort();
                        _sendClient = new IPCDataSentClient();
                        _sendClient.Open();
                        // Set before the replay so Announce actually sends instead of returning
                        // early. Announce also writes into _announcedTags, which is why the loop
                        // walks a ToList snapshot.
                        ClientOnline = true;
                        //Send registered logger and alias information, all of it: the server may be new
                        foreach (KeyValuePair<string, int> tag in _announcedTags.ToList())
                            Announce(tag.Key, tag.Value);
                        // Re-sends aliases by comparing against _sentAliases, and ensures the
                        // list-change handler is attached exactly once.
                        InitAliasing();
                    }
                }
            }
            catch (Exception ex)
            {
                if (VelleNix.Utils.IsCriticalException(ex)) throw;
                ClientOnline = false;
            }
        }


        #endregion

        private class AnnounceTuple
        {
            public string Serial { get; set; }
            public int Channels { get; set; }
        }
        private class SendDataTuple
        {
            public string Serial { get; set; }
            public double[] Values { get; set; }
            public DateTime Time { get; set; }
        }

        /// <summary>
        /// Returns false when offline or when the send throws; otherwise it returns the client's
        /// own result. The flag check before the lock is a quick exit and is not repeated inside
        /// it.
        /// </summary>
        internal static bool SendData(string serial, double?[] value, QuaveTo.OPCQuality quality, DateTime sendTime)
        {
            if (!ClientOnline) return false;

            bool sent = false;

            lock (Padlock)
            {
                try
                {
                    sent = _sendClient.Send(serial, value, quality, sendTime);
                }
                catch (Exception ex)
                {
                    if (VelleNix.Utils.IsCriticalException(ex)) throw;
                    ClientOnline = false;
                }
            }

            return sent;
        }
        internal static void RemoveItem(string serial)
        {
            lock (Padlock)
            {
                // Removed from the table even while offline, so a later reconnect does not
                // announce it again.
                _announcedTags.Remove(serial);
                if (!ClientOnline) return;
                try
                {
                    _sendClient.DeviceRemoved(serial);
                }
                catch (Exception ex)
                {
                    if (VelleNix.Utils.IsCriticalException(ex)) throw;
                    ClientOnline = false;
                }
            }
        }
        /// <summary>
        /// The indexer assignment lets a repeated serial overwrite its channel count instead of
        /// throwing.
        /// </summary>
        internal static void Announce(string serial, int channelCount)
        {
            //Kept even while offline, so the next connection announces it
            lock (Padlock)
            {
                _announcedTags[serial] = channelCount;
                if (!ClientOnline) return;
                try
                {
                    _sendClient.DeviceAppeared(serial, channelCount);
                }
                catch (Exception ex)
                {
                    if (VelleNix.Utils.IsCriticalException(ex)) throw;
                    ClientOnline = false;
                }
            }
        }

        //Aliasing separete function
        private static void InitAliasing()
        {
            //Initialize aliases
            UpdateAliases(Alias.Aliases.ToList());
            // Subscribed once, however often the client reconnects
            Alias.Aliases.ListChanged -= new ListChangedEventHandler(Aliases_ListChanged);
            Alias.Aliases.ListChanged += new ListChangedEventHandler(Aliases_ListChanged);
        }
        /// <summary>
        /// _sentAliases holds a Clone of each alias last announced, matched by Alias name.
        /// _announcedTags maps each announced serial or alias name to its channel count.
        /// </summary>
        static List<DeviceAlias> _sentAliases = new List<DeviceAlias>();
        static Dictionary<string, int> _announcedTags = new Dictionary<string, int>();
        public static List<DeviceAlias> SentAliases { get { return _sentAliases; } }
        /// <summary>
        /// Matches each alias by name against what was last sent. Same name and same serial is
        /// skipped. Same name with a new serial is announced again and its record replaced. An
        /// unseen name is announced and recorded. For example, alias A sent for serial 1 and now
        /// pointing at serial 2 is re-announced under A with its current channel count.
        /// </summary>
        private static void UpdateAliases(IList<DeviceAlias> aliases)
        {
            foreach (var alias in aliases)
            {
                var existing = _sentAliases.FirstOrDefault(val => val.Alias == alias.Alias);
                if (existing != null)
                {
                    if (existing.SerialNumber == alias.SerialNumber)
                    {
                        Console.WriteLine("Doing nothing, alias already exists: " + alias);
                        continue;
                    }
                    Console.WriteLine("Re-announcing alias: " + alias);
                    Announce(alias.Alias, alias.ChannelUnits.Count);
                    _sentAliases.Remove(existing);
                    _sentAliases.Add(alias.Clone());
                    continue;
                }
                Console.WriteLine("Announcing alias: " + alias);
                Announce(alias.Alias, alias.ChannelUnits.Count);
                _sentAliases.Add(alias.Clone());
            }
        }
        /// <summary>
        /// Takes Padlock because UpdateAliases and RemoveItem use the shared client and tables.
        /// After the update, each sent alias whose name no longer appears in the list is dropped
        /// and reported as removed. ToArray makes those removals safe against the query that found
        /// them.
        /// </summary>
        static void Aliases_ListChanged(object sender, ListChangedEventArgs e)
        {
            lock (Padlock)
            {
                UpdateAliases(sender as IList<DeviceAlias>);
                //Check the sent aliases to see if any are missing from the current list
                var sent = _sentAliases.Where(val => !((sender as IList<DeviceAlias>).Select(val2 => val2.Alias).Contains(val.Alias))).ToArray();
                if (sent.Length > 0)
                {
                    foreach (var alias in sent)
                    {
                        Console.WriteLine("Removing unused alias: " + alias);
                        _sentAliases.Remove(alias);
                        RemoveItem(alias.Alias);
                    }

                }
            }
        }
    }

}
