// Stand-in for the maker's common library MTCommon: only the members this program calls.
using System.ComponentModel;
using System.Security.Cryptography;
using System.Text;

namespace MTCommon
{
    public class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

namespace MTCommon.Extensions
{
    public static class Extensions
    {
        /// <summary>
        /// The MD5 hash of the text's UTF-8 bytes, as lower-case hex.
        /// </summary>
        public static string GetMD5Hash(this string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder hex = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                {
                    hex.Append(b.ToString("x2"));
                }
                return hex.ToString();
            }
        }

        /// <summary>
        /// One byte a character (the low 8 bits of each).
        /// </summary>
        public static byte[] ToBytes(this string text)
        {
            byte[] bytes = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                bytes[i] = (byte)text[i];
            }
            return bytes;
        }
    }
}
