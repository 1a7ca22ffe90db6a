/*
 * Builds a file path from a template by filling in device tokens and then date-part tokens.
 * ParseFileName replaces [DeviceID] and [SerialNumber] with the device's values, minus invalid
 * file-name characters. SeparateDate then stores the start date in _current, which
 * ReplaceDateParts reads for every remaining bracketed token.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using VelleNix;
using Microsoft.VisualBasic;

namespace CalvaRa
{
    internal static class FileNameParse
    {
        private static DateTime _current;

        public static string ParseFileName(string pathIn, Device sender, DateTime startDate)
        {
            string parseStr = "[" + Regex.Escape(new string(Path.GetInvalidFileNameChars())) + "]";
            Regex r = new Regex(parseStr, RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

            // Device tokens must be replaced before SeparateDate runs, because any bracketed text
            // left after that is read as date-part codes.
            pathIn = pathIn.Replace("[DeviceID]", r.Replace(sender.ID, ""));
            pathIn = pathIn.Replace("[SerialNumber]", r.Replace(sender.SerialNumber, ""));

            pathIn = SeparateDate(pathIn, startDate);
            return pathIn;
        }

        private static string ReplaceDateParts(Match match)
        {
            string str = match.Value;

            // For "[yyyy-m-d]" on 5 March 2024, the parts yyyy, m and d give 2024, 3 and 5, and
            // the result is "2024-3-5".
            string[] parts = str.Trim(new char[] { '[', ']' }).Split(new char[] { '-' });
            string convertedStr = string.Empty;

            foreach (string s in parts)
                convertedStr += DateAndTime.DatePart(s, _current, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1) + "-";
            return convertedStr.Substring(0, convertedStr.Length - 1);
        }

        private static string SeparateDate(string dateString, DateTime date)
        {
            _current = date;
            string path = Regex.Replace(dateString, @"\[.*?\]", new MatchEvaluator(ReplaceDateParts));

            return path;
        }
    }
}
