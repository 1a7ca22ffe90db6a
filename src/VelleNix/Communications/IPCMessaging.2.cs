/*
 * A hidden native window that sends byte payloads to another process's window, which it finds by
 * title, using WM_COPYDATA. Callers reach the one instance through Instance. SendMessage and
 * DoSend send a single typed payload and block until it is handled. SendIPCPacket queues packets
 * under IPCPadlock and starts a thread-pool worker, SendIPCPacketCB, only when none is running;
 * the worker waits out SendPause and then has SendIPCMessages pack up to 255 queued packets into
 * one MESSAGE_MULTIDATA_WRAPPER payload. How long each send takes becomes the next pause, which is
 * never less than two seconds.
 */
#region

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

#endregion

namespace VelleNix.Communications
{
    /// <summary>
    /// Singleton window that forwards data to the message server window via WM_COPYDATA.
    /// </summary>
    internal sealed class IPCMessaging : NativeWindow, IDisposable
    {
        #region Constants

        /// <summary>
        /// These flags are combined in GetError so that FormatMessage allocates the text buffer
        /// itself, reads from the system message table and leaves inserts unexpanded; that buffer
        /// is then released with LocalFree.
        /// </summary>
        const uint FORMAT_MESSAGE_ALLOCATE_BUFFER = 0x00000100;
        const uint FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200;
        const uint FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;

        #endregion

        #region Enums



        [Flags]
        public enum SendMessageTimeoutFlags : uint
        {
            SMTO_NORMAL = 0x0,
            SMTO_BLOCK = 0x1,
            SMTO_ABORTIFHUNG = 0x2,
            SMTO_NOTIMEOUTIFNOTHUNG = 0x8
        };


        /// <summary>
        /// DoSend puts the chosen value into COPYDATASTRUCT.dwData, so the receiver can tell
        /// payload kinds apart without reading the bytes.
        /// </summary>
        public enum enumMessageTypes : uint
        {
            MESSAGE_DEVICE_READING_DATA = 1,
            MESSAGE_DEVICE_SAVE_DATA = 2,
            MESSAGE_TEST = 3,
            MESSAGE_MULTIDATA_WRAPPER = 4,
            MESSAGE_PING = 5,
            MESSAGE_PONG = 6,
            MESSAGE_PURGE_DATA = 7
        }

        public enum enumIPCCommand
        {
            COMMAND_READING = 1,
            COMMAND_SAVE,
            COMMAND_CLEAR
        }

        #endregion

        /// <summary>
        /// Cached target handle. Read it through hwndTarget, which looks the window up again when
        /// this value is zero or stale.
        /// </summary>
        IntPtr _hwndTarget = IntPtr.Zero;

        private bool disposed = false;

        /// <summary>
        /// The field order matches the Win32 COPYDATASTRUCT that WM_COPYDATA expects in lParam, and
        /// sequential layout keeps that order when it is marshalled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct COPYDATASTRUCT
        {
            public uint dwData;
            public int cbData;
            public IntPtr lpData;
        }

        #region Fields

        private const int WM_COPYDATA = 0x4A;

        /// <summary>
        /// FindWindowA searches for this title to locate the receiving window, while the next title
        /// is given as the caption of this window.
        /// </summary>
        string VB6_WINDOWTITLE_SERVER = "MTX-MessageServer";
        string CSHARP_WINDOWTITLE_SERVER = "C#-MessageServer";

        #endregion

        /// <summary>
        /// Private so that the only way to build the window is through Instance; CreateHandle
        /// creates the native window with the given caption.
        /// </summary>
        private IPCMessaging()
        {
            CreateParams cp = new CreateParams();
            cp.Caption = CSHARP_WINDOWTITLE_SERVER;
            CreateHandle(cp);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both Dispose and the finalizer run this. The handle is released only if one exists, and
        /// disposed is set on every call, so repeat calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                }

                // Clean up unmanaged resources  
                if (!Handle.Equals(IntPtr.Zero))
                {
                    this.ReleaseHandle();
                }
            }

            disposed = true;
        }

        #region Win32 API Imports

        /// <summary>
        /// Passing null as the class name makes the search match on window title alone.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindowA(string lpClassName, string lpWindowName);


        [DllImport("user32.dll", SetLastError = true)]
        private static extern int SendMessage(IntPtr hwnd, uint wMsg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SendMessageTimeout(IntPtr hwnd, uint wMsg, IntPtr wParam, IntPtr lParam,
            SendMessageTimeoutFlags flags, uint timeout, out IntPtr result);

        [DllImport("kernel32.dll")]
        static extern IntPtr LocalFree(IntPtr hMem);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern uint FormatMessage(uint dwFlags, IntPtr lpSource,
           uint dwMessageId, uint dwLanguageId, ref IntPtr lpBuffer, uint nSize, IntPtr pArguments);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, IntPtr ProcessId);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int nMaxCount);

        [DllImport("user32.dll")]
        private static extern IntPtr GetWindow(IntPtr hWnd, [MarshalAs(UnmanagedType.U4)] int wCommand);


        #endregion

        #region Finalizer

        ~IPCMessaging()
        {
            Dispose(false);
        }

        #endregion

        #region Singleton Lazy Init

        /// <summary>
        /// Returns the single instance of the messaging window.
        /// </summary>
        internal static IPCMessaging Instance
        {
            get
            {
                // Double-checked locking: the volatile field lets the unlocked read see a fully
                // built instance, and the second check inside the lock stops two racing threads
                // from each creating a window.
                if (_instance == null)
                {
                    lock (syncRoot)
                    {
                        if (_instance == null)
                            _instance = new IPCMessaging();
                    }
                }

                return _instance;
            }
        }

        static volatile IPCMessaging _instance;
        static object syncRoot = new Object();
        private IntPtr VB6_WindowHandle
        {
            get { return FindWindowA(null, VB6_WINDOWTITLE_SERVER); }
        }

        IntPtr hwndTarget
        {
            get
            {
                // GetWindowThreadProcessId returns 0 when the handle no longer names a window, and
                // then the title is searched again; the result is still zero while no server
                // window exists.
                if (_hwndTarget == IntPtr.Zero || GetWindowThreadProcessId(_hwndTarget, IntPtr.Zero) == 0)
                {
                    _hwndTarget = VB6_WindowHandle;
                }

                return _hwndTarget;
            }
        }

        /// <summary>
        /// Reads hwndTarget twice, so each check may also trigger a new search by title.
        /// </summary>
        bool TargetValid
        {
            get { return (hwndTarget != IntPtr.Zero && GetWindowThreadProcessId(hwndTarget, IntPtr.Zero) != 0); }
        }

        #endregion

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_COPYDATA)
            {
                COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(COPYDATASTRUCT));
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Returns silently when there is no live target, so the caller gets no sign that nothing
        /// was sent.
        /// </summary>
        public void SendMessage(enumMessageTypes MessageType, byte[] bytes)
        {

            if (hwndTarget == IntPtr.Zero || GetWindowThreadProcessId(hwndTarget, IntPtr.Zero) == 0) //if VB6 isn't running or signaled our TargetWindow
                return;

            DoSend(hwndTarget, MessageType, bytes);
        }

        /// <summary>
        /// Copies the bytes into unmanaged memory, points a COPYDATASTRUCT at them, and sends it
        /// with the blocking SendMessage. For example, the three-byte test message gives cbData 3
        /// and dwData 3. bytes must not be null, because its Length is read.
        /// </summary>
        public void DoSend(IntPtr hwndTarget, enumMessageTypes MessageType, byte[] bytes)
        {
            if (!IntPtr.Zero.Equals(hwndTarget))
            {
                COPYDATASTRUCT cds = new COPYDATASTRUCT();
                //lParam	[type: LPARAM]
                //[in] Pointer to a COPYDATASTRUCT structure that contains the data to be copied. 

                cds.dwData = (uint)MessageType;
                cds.cbData = bytes.Length;
                cds.lpData = Marshal.AllocCoTaskMem(bytes.Length);
                Marshal.Copy(bytes, 0, cds.lpData, bytes.Length);

                IntPtr ptrCopyData = Marshal.AllocCoTaskMem(Marshal.SizeOf(cds));
                Marshal.StructureToPtr(cds, ptrCopyData, true);

                SendMessage(hwndTarget, (uint)WM_COPYDATA, IntPtr.Zero, ptrCopyData);

                // Both blocks are freed only after SendMessage returns; WM_COPYDATA gives the
                // receiver its data only while it is processing the message, so the buffers are no
                // longer needed.
                Marshal.FreeCoTaskMem(ptrCopyData);
                Marshal.FreeCoTaskMem(cds.lpData);
            }
        }

        /// <summary>
        /// Appends one line per byte to the file in the form "abytBytes(i) = value", followed by
        /// blank lines. For example, {12, 34} gives "abytBytes(0) = 12" and "abytBytes(1) = 34".
        /// Any exception is swallowed and the writer is still closed.
        /// </summary>
        private static void DumpToFile(string filename, byte[] bytes)
        {
            string sRetString = string.Empty;
            System.IO.TextWriter fOut = null;

            try
            {
                fOut = new System.IO.StreamWriter(filename, true);

                for (int i = 0; i < bytes.Length; i++)
                {
                    sRetString += "abytBytes(" + i + ") = " + bytes[i] + "\r\n";
                }

                sRetString += "\r\n\r\n";

                fOut.WriteLine(sRetString);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (fOut != null)
                {
                    fOut.Close();
                    fOut.Dispose();
                    fOut = null;
                }
            }
        }

        /// <summary>
        /// Must run straight after the failing call, because GetLastWin32Error returns the code
        /// saved by the most recent import declared with SetLastError. When FormatMessage finds no
        /// text and returns 0, only the numeric code is appended.
        /// </summary>
        private string GetError()
        {
            string sRetString = "Failed to stream data to VelleNix software.\n\n";
            int error = Marshal.GetLastWin32Error();
            IntPtr lpMsgBuf = IntPtr.Zero;

            uint dwChars = FormatMessage(
                    FORMAT_MESSAGE_ALLOCATE_BUFFER |
                    FORMAT_MESSAGE_FROM_SYSTEM |
                    FORMAT_MESSAGE_IGNORE_INSERTS,
                    IntPtr.Zero,
                    (uint)error,
                    0, // Default language
                    ref lpMsgBuf,
                    0,
                    IntPtr.Zero);

            if (dwChars != 0)
            {
                // Add the error text to our return string
                string sError = Marshal.PtrToStringAnsi(lpMsgBuf);
                LocalFree(lpMsgBuf);
                sRetString += sError;
            }

            sRetString += "(Error Code " + error + ")";

            return sRetString;
        }

        public void SendTestMessage()
        {
            SendMessage(enumMessageTypes.MESSAGE_TEST, new byte[] {12, 34, 56});
        }

        /// <summary>
        /// IPCPadlock guards both _IPCPackets and IPCSendActive. _SendPause starts at zero, so the
        /// first batch is sent without waiting.
        /// </summary>
        private List<byte[]> _IPCPackets = new List<byte[]>();
        private object IPCPadlock = new object();
        private DateTime _LastSendTime = DateTime.Now;
        private TimeSpan _SendPause = new TimeSpan(0);
        private bool IPCSendActive = false;
        private const int MIN_SEND_PAUSE = 2000;


        
        /// <summary>
        /// Clamps to a minimum of 2000 ms: a send that took 150 ms sets a 2000 ms pause, and one
        /// that took 3500 ms sets 3500 ms.
        /// </summary>
        private TimeSpan SendPause
        {
            get { return _SendPause; }
            set
            {
                if (value.TotalMilliseconds < MIN_SEND_PAUSE)
                    _SendPause = new TimeSpan(0, 0, 0, 0, MIN_SEND_PAUSE);
                else
                    _SendPause = value;
            }
        }

        /// <summary>
        /// Returns false without queueing when no target exists. Returning true means the packet
        /// was queued, not that it was delivered.
        /// </summary>
        public bool SendIPCPacket(byte[] SerialBytes)
        {
            if (!TargetValid)
                return false;

            lock (IPCPadlock)
            {
                _IPCPackets.Add(SerialBytes);

                if (IPCSendActive)
                    return true; //kickstart is in progress

                IPCSendActive = true; //kickstart 
                ThreadPool.QueueUserWorkItem(new WaitCallback(SendIPCPacketCB));
            }

            return true;
        }

        /// <summary>
        /// ToArray copies the list but not the byte arrays it holds, so changes the caller makes to
        /// those arrays before the worker sends them will be sent.
        /// </summary>
        public bool SendIPCPacket(List<byte[]> SerialByteArray)
        {
            if (!TargetValid)
                return false;

            lock (IPCPadlock)
            {
                _IPCPackets.AddRange(SerialByteArray.ToArray());

                if (IPCSendActive)
                    return true; //kickstart is in progress

                IPCSendActive = true; //kickstart 
                ThreadPool.QueueUserWorkItem(new WaitCallback(SendIPCPacketCB));
            }

            return true;
        }

        /// <summary>
        /// Runs until the queue is empty, sleeping outside the lock so producers can keep adding
        /// packets. For example, if the last send was 500 ms ago and the pause is 2000 ms, it
        /// sleeps 1500 ms.
        /// </summary>
        public void SendIPCPacketCB(object o)
        {
            while (true)
            {
                lock (IPCPadlock)
                {
                    // The flag is cleared under the same lock as the check, so a packet queued
                    // as this worker stops finds the flag clear and queues a new worker.
                    if (_IPCPackets.Count == 0)
                    {
                        IPCSendActive = false;
                        break;
                    }
                }

                // _LastSendTime starts at construction time, and SendPause is zero until the first
                // send finishes.
                TimeSpan SPause = (_LastSendTime + SendPause) - DateTime.Now;
                if (SPause.TotalMilliseconds > 0)
                    Thread.Sleep((int)SPause.TotalMilliseconds);

                SendIPCMessages();
            }
        }

        private void SendIPCMessages()
        {
            List<byte> bytes = new List<byte>();
            lock (IPCPadlock)
            {
                // The first byte holds the packet count, at most 255 (the rest wait for the next
                // batch), and the packets follow back to back with no separators between them.
                List<byte[]> batch = _IPCPackets.GetRange(0, Math.Min(_IPCPackets.Count, byte.MaxValue));
                // For example, queued packets {1,2} and {3} become the payload 2,1,2,3,0,0.
                bytes.Add((byte)batch.Count);
                foreach (byte[] bytelist in batch)
                {
                    bytes.AddRange(bytelist);
                }
                // Two zero bytes always end the payload, after the last packet.
                bytes.Add((byte)0);
                bytes.Add((byte)0);

                // The batch leaves the queue inside the same lock that copied it, so packets
                // queued while this send runs go into the next batch.
                _IPCPackets.RemoveRange(0, batch.Count);

            }

            // The batch has already left the queue, so if the target has vanished,
            // Instance.SendMessage returns without sending and the batch is not retried.
            DateTime SendStartTime = DateTime.Now;
            Instance.SendMessage(enumMessageTypes.MESSAGE_MULTIDATA_WRAPPER, bytes.ToArray());
            TimeSpan SpanSend = DateTime.Now - SendStartTime;

            // bytes[0] is the packet-count byte written above.
            DebugOut.WriteLine("IPC", "Sendtime " + SpanSend.TotalMilliseconds + "mS for " + bytes[0] + " packets.");

            _LastSendTime = DateTime.Now;

            // The setter clamps this, so slow sends stretch the gap between batches and fast ones
            // keep it at the minimum.
            SendPause = SpanSend;

        }

        /// <summary>
        /// Sends nothing when given zero or more than 255 serials. For each serial it writes the
        /// serial length, then the directory length as low and high bytes, then the serial bytes
        /// and the directory bytes. The lengths come from string.Length. For example, a
        /// 300-character directory gives length bytes 44 and 1.
        /// </summary>
        private void SendSaveandPurgeInstruction(string[] SerialNumbers, string SaveDirectory)
        {
            //255 possible unique devices... but that is a lot of devices.

            // #bytes Next Serial, #bytes save directory name 
            // --- Loop ---
            //bytes  # of unique serial numbers
            //       SerialNumber (ex: T4000-999999)
            //       Save Directory
            // --- Loop ---

            List<byte> SerialBytes = new List<byte>();

            if (SerialNumbers.Length < 1 || SerialNumbers.Length > byte.MaxValue)
                return;

            SerialBytes.Add((byte)SerialNumbers.Length);

            foreach (string Serial in SerialNumbers)
            {
                SerialBytes.Add((byte)Serial.Length);
                SerialBytes.Add((byte)SaveDirectory.Length);
                SerialBytes.Add((byte)(SaveDirectory.Length >> 8)); //high byte...
                SerialBytes.AddRange(Serial.ToBytes());
                SerialBytes.AddRange(SaveDirectory.ToBytes());
            }

            Instance.SendMessage(enumMessageTypes.MESSAGE_DEVICE_SAVE_DATA, SerialBytes.ToArray());
        }
    }
}
