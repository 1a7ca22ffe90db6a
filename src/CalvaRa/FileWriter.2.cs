/*
 * Appends timestamped entries to a text log and keeps the log from growing without bound. Above
 * BYTE_LIMIT, WriteToFile skips about that much of the oldest text, moves on to the next line that
 * parses as a date, and rewrites the file from there before appending. WriteError formats an
 * exception and passes it to WriteToFile.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace CalvaRa
{
    static class FileWriter
    {
        /// <summary>
        /// This limit is checked against the file length in bytes, but the trimming loop counts
        /// characters plus two per line break.
        /// </summary>
        private static int BYTE_LIMIT = 256000;
        private static string ERRORFILE = "RFCError.txt";

        public static void WriteToFile(string filename, string content)
        {
            bool append = true;
            FileInfo fi = new FileInfo(filename);
            StreamReader reader = null;
            StreamWriter writer = null;

            // Code to limit size of error log to maximum of 250kb
            try
            {
                if (fi.Exists && fi.Length > BYTE_LIMIT)
                {
                    string s = string.Empty;
                    reader = new StreamReader(fi.OpenRead());

                    // read the size equal to 250kb;
                    int bytesRead = 0;
                    // For a 300000-byte file, lines are read until their lengths plus two each
                    // reach 256000, so about the oldest 256000 characters are dropped.
                    while (bytesRead < BYTE_LIMIT && (s = reader.ReadLine()) != null)
                        bytesRead += s.Length + 2;

                    // Read the next items until a date is found
                    DateTime temp;
                    // Each entry begins with the timestamp line written below, so the first line
                    // that parses as a date marks the start of a whole entry to keep.
                    do
                    {
                        s = reader.ReadLine();
                    } while (s != null && !DateTime.TryParse(s, out temp));

                    // If we actually have data, store it, empty the file, update
                    if (!reader.EndOfStream)
                    {
                        s += "\r\n" + reader.ReadToEnd();
                        reader.Close();
                        using (StreamWriter sr = new StreamWriter(filename, false))
                        {
                            sr.Write(s);
                            sr.Close();
                            sr.Dispose();
                        }
                    }
                    else
                    {
                        reader.Close();
                        reader.Dispose();

                        append = false;
                    }
                }

                using (writer = new StreamWriter(filename, append))
                {
                    writer.WriteLine(DateTime.Now.ToString());
                    writer.WriteLine(content + writer.NewLine);
                    writer.Close();
                    writer.Dispose();
                }
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                    writer.Dispose();
                }

                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

            }
        }

        /// <summary>
        /// Calls to this method are compiled only when the ERRORWRITE symbol is defined.
        /// </summary>
        [Conditional("ERRORWRITE")]
        // Write exceptions to an error file
        public static void WriteError(Exception e, string errorCode)
        {
            string error = e.Message + "\nError code: " + errorCode + e.StackTrace;
            try
            {
                // Any failure while logging is swallowed, so reporting an error never raises
                // another.
                WriteToFile(ERRORFILE, error);
            }
            catch (Exception) 
            {
            }
        }
    }
}
