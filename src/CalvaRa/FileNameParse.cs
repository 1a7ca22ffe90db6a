using VelleNix;
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace CalvaRa
{
    static class FileNameParse
    {
        private static DateTime _current;

        public static string ParseFileName(string pathIn, Device sender, DateTime startDate)
        {
            string invalid = string.Concat(@"[", Regex.Escape(new string(Path.GetInvalidFileNameChars())), @"]");
            Regex invalidChars = new Regex(invalid, RegexOptions.CultureInvariant | RegexOptions.Singleline | RegexOptions.Compiled);

            //deviceID
            pathIn = pathIn.Replace("[DeviceID]", invalidChars.Replace(sender.ID, ""));

            //serial number
            pathIn = pathIn.Replace("[SerialNumber]", invalidChars.Replace(sender.SerialNumber, ""));

            //date segments
            pathIn = SeparateDate(pathIn, startDate);

            return pathIn;
        }

        private static string ReplaceDateParts(Match match)
        {
            string val = match.Value.Trim(new char[] { '[', ']' });

            string[] parts = val.Split('-');
            string parsedString = string.Empty;
            foreach (string part in parts)
                parsedString += Microsoft.VisualBasic.DateAndTime.DatePart(part, _current) + "-";

            return parsedString.Substring(0, parsedString.Length - 1);
        }

        static string SeparateDate(string dateString, DateTime date)
        {
            _current = date;
            string result = Regex.Replace(dateString, @"\[.*?\]", new MatchEvaluator(ReplaceDateParts));

            return result;
        }
    }
}
