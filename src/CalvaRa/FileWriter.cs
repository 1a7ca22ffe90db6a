using System;
using System.IO;
using VelleNix.Communications.MiWi;

namespace CalvaRa
{
    static class FileWriter
    {
        private static int BYTE_LIMIT = 10000000;
        private static string ERRORFILE = "RFCError.txt";

        static object padlock = new object();

        public static bool ForceExiting { get; set; }

        public static void WriteToFile(string filename, string content)
        {
            lock (padlock)
            {
                bool overwrite = true;
                FileInfo info = new FileInfo(filename);
                if (info.Exists && info.Length > BYTE_LIMIT)
                {
                    string currentLine = string.Empty;
                    using (StreamReader reader = new StreamReader(info.OpenRead()))
                    {
                        int pos = 0;
                        while (pos < BYTE_LIMIT && (currentLine = reader.ReadLine()) != null)
                        {
                            pos += currentLine.Length + 2;
                        }
                        do
                        {
                            currentLine = reader.ReadLine();
                        }
                        while (currentLine != null && !DateTime.TryParse(currentLine, out _));
                        if (!reader.EndOfStream)
                        {
                            currentLine += "\r\n" + reader.ReadToEnd();
                            reader.Close();
                            using (StreamWriter writer = new StreamWriter(filename, false))
                            {
                                writer.Write(currentLine);
                            }
                        }
                        else
                        {
                            overwrite = false;
                        }
                    }
                }

                using (StreamWriter writer = new StreamWriter(filename, overwrite))
                {
                    writer.WriteLine(DateTime.Now.ToString());
                    writer.WriteLine(content + writer.NewLine);
                }
            }
        }

        public static void WriteString(string fileName, string s)
        {
            if (Properties.Settings.Default.RecordDebug)
            {
                try
                {
                    WriteToFile(fileName, s);
                }
                catch (Exception)
                { }
            }
        }

        public static void WriteBeacon(RFC1000Beacon beacon)
        {
            if (Properties.Settings.Default.RecordDebug)
            {
                string s = beacon.GetInfoString();
                try
                {
                    WriteToFile(ERRORFILE, s);
                }
                catch (Exception)
                { }
            }
        }

        public static void WriteError(Exception e, string errorCode)
        {
            if (Properties.Settings.Default.RecordDebug)
            {
                string s = e.Message + "\nError code: " + errorCode + e.StackTrace;
                try
                {
                    WriteToFile(ERRORFILE, s);
                }
                catch (Exception)
                { }
            }
        }
    }
}
