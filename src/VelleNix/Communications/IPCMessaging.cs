/*
 * Keeps one hidden native window per process, with a caption another process can find, and sends
 * byte payloads by WM_COPYDATA to the window titled "MTX-MessageServer". Callers queue packets
 * through SendIPCPacket, and the caller that finds the queue idle starts a thread-pool worker,
 * SendIPCPacketCB, which loops until the queue is empty. Each pass of SendIPCMessages packs up to
 * 255 queued packets into one MESSAGE_MULTIDATA_WRAPPER payload, and SendMessage and DoSend copy
 * it into unmanaged memory for a blocking send. The packet list and the worker flag are shared
 * under IPCPadlock, and the time each send takes sets the pause before the next one.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using MTCommon;
using MTCommon.Extensions;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VelleNix.Communications
{
    /// <summary>
    /// Responsible for creating a hidden form used to send/receive messages from other instances of itself.
    /// NOTE:
    ///     This class is not completely written, it only provides support targeted for sending IPC messages to VB6.
    /// </summary>
    sealed internal class IPCMessaging : NativeWindow, IDisposable
    {
        /// <summary>
        /// Double-checked lock. The unlocked test skips locking once the instance exists. The
        /// second test under syncRoot stops two threads that both saw null from each creating a
        /// window. Because instance is volatile, other threads read the stored reference rather
        /// than a stale null.
        /// </summary>
        internal static IPCMessaging Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new IPCMessaging();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to build the object. Creating the handle with this
        /// caption gives a window other processes can locate by title, and NativeWindow routes that
        /// window's messages to WndProc.
        /// </summary>
        IPCMessaging()
        {
            CreateParams cp = new CreateParams();
            cp.Caption = CSHARP_WINDOWTITLE_SERVER;
            this.CreateHandle(cp);
        }

        /// <summary>
        /// The disposed flag makes later calls skip the handle release. SuppressFinalize keeps the
        /// finalizer from running the same path again.
        /// </summary>
        public void Dispose()
        {
          Dispose( true );
          GC.SuppressFinalize( this );
        }

        private void Dispose( bool disposing )
        {
          if( !this.disposed )
            if( !this.Handle.Equals( IntPtr.Zero ) )
              this.ReleaseHandle();

          disposed = true;
        }

        #region Private API Calls
      [DllImport( "user32.dll", EntryPoint = "FindWindowA", SetLastError = true )]
        static extern IntPtr FindWindowA( string lpClassName, string lpWindowName );

        [DllImport( "user32.dll", EntryPoint = "SendMessage", SetLastError = true )]
        private static extern int SendMessage( IntPtr hwnd, uint wMsg, IntPtr wParam, IntPtr lParam );

        [DllImport( "user32.dll", EntryPoint = "SendMessageTimeout", SetLastError = true )]
        private static extern IntPtr SendMessageTimeout( IntPtr hwnd, uint wMsg, IntPtr wParam, IntPtr lParam, SendMessageTimeoutFlags flags, uint timeout, out IntPtr result );

        [DllImport( "kernel32.dll", EntryPoint = "FormatMessage", SetLastError = true )]
        private static extern uint FormatMessage( uint dwFlags, IntPtr lpSource, uint dwMessageId, uint dwLanguageId, ref IntPtr lpBuffer, uint nSize, IntPtr pArguments );

        [DllImport( "kernel32.dll", EntryPoint = "LocalFree" )]
        private static extern IntPtr LocalFree( IntPtr hMem );

        [DllImport( "user32.dll", EntryPoint = "GetWindowThreadProcessId" )]
        private static extern uint GetWindowThreadProcessId( IntPtr hWnd, IntPtr ProcessId );

        [DllImport( "user32.dll", EntryPoint = "GetWindowText" )]
        private static extern int GetWindowText( IntPtr hWnd, StringBuilder text, int nMaxCount );

        [DllImport( "user32.dll", EntryPoint = "GetWindow" )]
        private static extern IntPtr GetWindow( IntPtr hWnd, [MarshalAs( UnmanagedType.U4 )] int wCommand );
        #endregion

        /// <summary>
        /// FindWindowA with a null class name matches any top-level window whose caption equals
        /// VB6_WINDOWTITLE_SERVER, and returns IntPtr.Zero when none exists. Every read of this
        /// property does a fresh search.
        /// </summary>
        IntPtr VB6_WindowHandle
        {
            get
            {
                return FindWindowA( null, VB6_WINDOWTITLE_SERVER );
            }
        }

        IntPtr _hwndTarget = IntPtr.Zero;
        /// <summary>
        /// Caches the target handle. GetWindowThreadProcessId returns 0 for a handle that no longer
        /// names a window, so a closed or restarted target is looked up again by title. While no
        /// target runs, every read repeats the search and returns IntPtr.Zero.
        /// </summary>
        IntPtr hwndTarget
        {
            get 
            {
                if (_hwndTarget == IntPtr.Zero || GetWindowThreadProcessId(_hwndTarget, IntPtr.Zero) == 0)
                {
                    _hwndTarget = VB6_WindowHandle;
                }
                return _hwndTarget;
            }
        }

        /// <summary>
        /// Reading hwndTarget can refresh the cached handle, so this both revalidates and re-finds
        /// the target. When it is false, SendIPCPacket returns false and queues nothing.
        /// </summary>
        public Boolean TargetValid
        {
            get 
            {
                return (hwndTarget != IntPtr.Zero) && GetWindowThreadProcessId(hwndTarget, IntPtr.Zero) != 0;
            }
        }

        #region Send and Receive Code

        #region Windows API Datatypes
        /// <summary>
        /// Windows copies the block that COPYDATASTRUCT points to into the receiving process. This
        /// is why a local pointer can be handed across the process boundary here.
        /// </summary>
        private const int WM_COPYDATA = 0x004A;
        /// <summary>
        /// Sequential layout keeps the fields in the order the receiver reads them. dwData carries
        /// an enumMessageTypes value, cbData the byte count, and lpData the address of the payload.
        /// </summary>
        [StructLayout( LayoutKind.Sequential )]
        struct COPYDATASTRUCT
        {
            public uint dwData;
            public int cbData;
            public IntPtr lpData;
        }

        [Flags]
        public enum SendMessageTimeoutFlags : uint
        {
            SMTO_NORMAL = 0x0,
            SMTO_BLOCK = 0x1,
            SMTO_ABORTIFHUNG = 0x2,
            SMTO_NOTIMEOUTIFNOTHUNG = 0x8
        }
        #endregion

        /// <summary>
        /// Handles the WM_COPYDATA message sent via the windows messages
        /// </summary>
        /// <param name = "m">
        /// Message Data
        ///</param>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_COPYDATA)
            {
                var cds = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(COPYDATASTRUCT));
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// These values travel in dwData, so the receiver tells payload kinds apart by this number
        /// alone.
        /// </summary>
        public enum enumMessageTypes : uint
        {
            MESSAGE_DEVICE_READING_DATA = 0x00000001,
            MESSAGE_DEVICE_SAVE_DATA = 0x00000002,
            MESSAGE_TEST = 0x00000003,
            MESSAGE_MULTIDATA_WRAPPER = 0x00000004,
            MESSAGE_PING = 0x00000005,
            MESSAGE_PONG = 0x00000006,
            MESSAGE_PURGE_DATA = 0x00000007,
        };

        /// <summary>
        /// When no live target window is found, the payload is dropped silently: nothing is queued,
        /// retried or reported.
        /// </summary>
        public void SendMessage(enumMessageTypes MessageType, byte[] bytes)
        {
            if ((hwndTarget == IntPtr.Zero) || (GetWindowThreadProcessId(hwndTarget, IntPtr.Zero) == 0))
            {
                return;
            }

            DoSend(hwndTarget, MessageType, bytes);
        }


        public enum enumIPCCommand : int {
            COMMAND_READING = 1,
            COMMAND_SAVE = 2,
            COMMAND_CLEAR = 3
        }
        /// <summary>
        /// Builds the payload in CoTaskMem. SendMessage does not return until the target's window
        /// procedure has handled WM_COPYDATA, so both blocks can be freed right after the call, by
        /// which time the receiver has its copy. A zero handle sends nothing.
        /// </summary>
        public void DoSend(IntPtr hwndTarget, enumMessageTypes MessageType, byte[] bytes)
        {
            if (!IntPtr.Zero.Equals(hwndTarget))
            {
                // Set the COPYDATASTRUCT fields
                COPYDATASTRUCT cds;
                // A null bytes array throws at bytes.Length, before any memory is allocated.
                cds.dwData = (uint)MessageType;
                cds.cbData = bytes.Length;
                cds.lpData = Marshal.AllocCoTaskMem(bytes.Length);

                Marshal.Copy(bytes, 0, cds.lpData, bytes.Length);

                // Allocate memory for the data and copy
                IntPtr ptrCopyData = Marshal.AllocCoTaskMem(Marshal.SizeOf(cds));
                Marshal.StructureToPtr(cds, ptrCopyData, true);

                // This call blocks. A target that stops responding stalls the calling thread,
                // which is the pool worker when the send comes from SendIPCMessages.
                SendMessage(hwndTarget, WM_COPYDATA, IntPtr.Zero, ptrCopyData);

                // Free the memory
                Marshal.FreeCoTaskMem(ptrCopyData);
                Marshal.FreeCoTaskMem(cds.lpData);
            }
        }

        private static void DumpToFile(string filename, byte[] bytes)
        {
            string strOutput = string.Empty;
            System.IO.TextWriter tw = null;
            try
            {
              tw = new System.IO.StreamWriter(filename, true);
                for (int i = 0; i < bytes.Length; i++)
                {
                    strOutput = strOutput + "abytBytes(" + i + ") = " + bytes[i] + "\r\n";
                }

                strOutput = strOutput + "\r\n\r\n";
                tw.WriteLine(strOutput);
            }
            catch(Exception )
            {
              // At debug time, should really check if the file is
              // in use etc.  But since this is just debug, we don't
              // really want to spend time checking.
            }
            finally
            {
              if (tw != null)
              {
                tw.Close();
                tw.Dispose();
                tw = null;
              }
            }
        }

        private string GetError()
        {
            string message = "Failed to stream data to VelleNix software.\n\n";

            int errorCode = Marshal.GetLastWin32Error();

            IntPtr buffer = IntPtr.Zero;

            uint chars = FormatMessage(FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_ALLOCATE_BUFFER | FORMAT_MESSAGE_IGNORE_INSERTS,
                                        IntPtr.Zero, (uint)errorCode, 0, ref buffer, 0, IntPtr.Zero);
            if (chars > 0)
            {
                string text = Marshal.PtrToStringAnsi(buffer);
                LocalFree(buffer);
                message += text;
            }

            message += "(Error Code " + errorCode + ")";

            return message;
        }

        #endregion

        private const uint FORMAT_MESSAGE_ALLOCATE_BUFFER = 0x00000100;
        private const uint FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200;
        private const uint FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;

        private string VB6_WINDOWTITLE_SERVER = "MTX-MessageServer";
        private string CSHARP_WINDOWTITLE_SERVER = "C#-MessageServer";

        /// <summary>
        /// Send a test message to the VB test form
        /// </summary>
        public void SendTestMessage()
        {
            SendMessage(enumMessageTypes.MESSAGE_TEST, new byte[] { 0x0c, 0x22, 0x38 });
        }

        static object syncRoot = new Object();
        static volatile IPCMessaging instance;
        bool disposed = false;


        /// <summary>
        /// Pending packets, in arrival order. The list is read and changed only under IPCPadlock,
        /// together with IPCSendActive. That flag is true while a worker is queued or running, so
        /// at most one worker drains the list at a time.
        /// </summary>
        List<byte[]> _IPCPackets = new List<byte[]>();
        object IPCPadlock = new object();
        private bool IPCSendActive = false;
        /// <summary>
        /// Lower bound, in milliseconds, on the gap between two wrapper sends.
        /// </summary>
        const int MIN_SEND_PAUSE = 2000;
        DateTime _LastSendTime = DateTime.Now;
        TimeSpan _SendPause = new TimeSpan(0);
        /// <summary>
        /// The setter clamps the value to at least MIN_SEND_PAUSE. SendIPCMessages assigns the
        /// duration of its last send, so a 500 ms send gives a 2000 ms pause and a 3000 ms send
        /// gives 3000 ms. The pause starts at zero, so the first batch goes out without waiting.
        /// </summary>
        TimeSpan SendPause {
            get { return _SendPause; }
            set { 
                if(value.TotalMilliseconds < MIN_SEND_PAUSE){
                    _SendPause = new TimeSpan(0,0,0,0,MIN_SEND_PAUSE);
                } else {
                    _SendPause = value;
                }
            }
        }

        /// <summary>
        /// Queue data to be sent to the message server. Queued as a thread to prevent single packet message delays with high volume messages
        /// </summary>
        /// <param name="SerialBytes"></param>
        public bool SendIPCPacket(byte[] SerialBytes)
        {
            if (!TargetValid)
            {
                return false;
            }

            lock (IPCPadlock)
            {
                _IPCPackets.Add(SerialBytes);
                if(IPCSendActive) return true;
                IPCSendActive = true;
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(SendIPCPacketCB));
            }
            return true;
        }

        /// <summary>
        /// Works like the single-packet overload, but adds every array of the list in order under a
        /// single lock, so the packets stay adjacent in the queue.
        /// </summary>
        public bool SendIPCPacket(List<byte[]> SerialByteArray)
        {
            if (!TargetValid)
            {
                return false;
            }

            lock (IPCPadlock)
            {
                _IPCPackets.AddRange(SerialByteArray.ToArray());
                if (IPCSendActive) return true;
                IPCSendActive = true;
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(SendIPCPacketCB));
            }
            return true;
        }

        /// <summary>
        /// Each pass first confirms under the lock that the queue is not empty. It then waits until
        /// SendPause has passed since the last send and sends one batch. A backlog of more than 255
        /// packets takes several passes, each preceded by the pause.
        /// </summary>
        public void SendIPCPacketCB(object o)
        {
            while(true){
                lock (IPCPadlock)
                {
                    // Checked and cleared under one lock, so a packet queued while the worker
                    // stops is not left behind: its caller sees false and starts a new worker.
                    if (_IPCPackets.Count == 0) { IPCSendActive = false; break; }
                }
                // Example: last send at t, a 2000 ms pause and now at t+500 ms give 1500 ms of
                // sleep. A zero or negative result means the gap has already passed.
                TimeSpan pausetime = _LastSendTime + SendPause - DateTime.Now;
                if (pausetime.TotalMilliseconds > 0)
                {
                    System.Threading.Thread.Sleep((int)pausetime.TotalMilliseconds);
                }
                SendIPCMessages();
            }
        }

        //Take multiple IPC packets and combine them into 1 IPC message
        private void SendIPCMessages()
        {
            List<byte> SerialBytes = new List<byte>();
            lock (IPCPadlock)
            {
                // Wrapper layout: one count byte, the packets back to back, then two zero bytes.
                // The count byte holds at most 255, so further packets wait for the next pass.
                List<byte[]> batch = _IPCPackets.GetRange(0, Math.Min(_IPCPackets.Count, byte.MaxValue));
                SerialBytes.Add((byte)batch.Count);
                foreach (byte[] ipcpacket in batch)
                {
                    SerialBytes.AddRange(ipcpacket);
                }
                SerialBytes.Add((byte)0);
                SerialBytes.Add((byte)0);
                // The batch leaves the queue under the same lock that filled it, so a packet
                // added during the send waits for the next pass.
                _IPCPackets.RemoveRange(0, batch.Count);
            }
            // The send is timed outside the lock, so other threads can keep queuing during a slow
            // send. The measured duration becomes the next SendPause.
            DateTime StartTime = DateTime.Now;
            Instance.SendMessage(IPCMessaging.enumMessageTypes.MESSAGE_MULTIDATA_WRAPPER, SerialBytes.ToArray());
            TimeSpan delta = DateTime.Now - StartTime;
            // SerialBytes[0] is the count byte, so the log shows the batch size.
            DebugOut.WriteLine("IPC", "Sendtime " + delta.TotalMilliseconds + "mS for " + SerialBytes[0] + " packets.");
            _LastSendTime = DateTime.Now;
            SendPause = delta;
        }

        private void SendSaveandPurgeInstruction(string[] SerialNumbers, string SaveDirectory)
        {
            List<byte> SerialBytes = new List<byte>();

            // Empty lists and lists of more than 255 entries (the count is one byte) are ignored
            // without sending anything.
            if (SerialNumbers.Length < 1 || SerialNumbers.Length > byte.MaxValue){
                return;
            }

            SerialBytes.Add((byte)SerialNumbers.Length);
            foreach(string SerialNumber in SerialNumbers){
                SerialBytes.Add((byte)SerialNumber.Length);
                SerialBytes.Add((byte)SaveDirectory.Length);
                SerialBytes.Add((byte)(SaveDirectory.Length >> 8));
                SerialBytes.AddRange(SerialNumber.ToBytes());
                SerialBytes.AddRange(SaveDirectory.ToBytes());
            }

            Instance.SendMessage(IPCMessaging.enumMessageTypes.MESSAGE_DEVICE_SAVE_DATA, SerialBytes.ToArray());
        }
        
        /// <summary>
        /// The finalizer path runs only if Dispose was never called. It releases the handle through
        /// the same guarded method.
        /// </summary>
        ~IPCMessaging()
        {
            Dispose(false);
        }

    }
}
