/*
 * Writes a received model info block, configuration block and data stream to an XML file whose
 * root is VelleNix_PocketPC. Each block is stored as its bytes in decimal, each followed by a
 * comma, together with its length and an 8-bit checksum, which is the low byte of the sum of its
 * bytes. The data stream always goes into one packet numbered 1, so the total and per-packet
 * lengths are equal and the stream checksum equals the packet's.
 */
using System.IO;
using VelleNix;
using System.Xml.Serialization;

namespace CalvaRa
{
    /// <summary>
    /// The root element is named VelleNix_PocketPC.
    /// </summary>
    [XmlRoot("VelleNix_PocketPC")]
    public class PocketPCXML
    {
        #region File Info
        public int ModelLength = 0;
        public int ModelCheck = 0;

        public int ConfigLength = 0;
        public int ConfigCheck = 0;

        public int TotalDataLength = 0;
        public int DataLengthPerPack = 0;
        public int TotalPacks = 0;

        [XmlElement]
        public Packet[] Packets;
        public int DataStreamCheck = 0;
        #endregion
        #region Device Info
        public string ModelInfoBytes = string.Empty;
        public string ConfigurationBytes = string.Empty;
        #endregion

        /// <summary>
        /// Instances are made only inside SerializeToXML.
        /// </summary>
        private PocketPCXML()
        {
        }

        public static void SerializeToXML(byte[] aryReceivedModelInfo, byte[] aryReceivedConfiguration, byte[] aryDataStream, string FileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(PocketPCXML));

            PocketPCXML aPocketPCXML = new PocketPCXML();
            string bytes = string.Empty;
            int check = 0;
            foreach (byte b in aryReceivedModelInfo)
            {
                bytes += b + ",";
                check += b;
            }

            aPocketPCXML.ModelInfoBytes = bytes;
            // For bytes {200, 100} the text is "200,100," and the check is 300 & 0xFF = 44.
            aPocketPCXML.ModelCheck = check & 0xFF;
            aPocketPCXML.ModelLength = aryReceivedModelInfo.Length;
            bytes = string.Empty;
            check = 0;

            foreach (byte b in aryReceivedConfiguration)
            {
                bytes += b + ",";
                check += b;
            }

            aPocketPCXML.ConfigurationBytes = bytes;
            aPocketPCXML.ConfigCheck = check & 0xFF;
            aPocketPCXML.ConfigLength = aryReceivedConfiguration.Length;

            check = 0;
            Packet packet = new Packet();
            // The capacity allows up to three digits and a comma per byte.
            System.Text.StringBuilder allData = new System.Text.StringBuilder(aryDataStream.Length * 4);
            foreach (byte b in aryDataStream)
            {
                allData.Append(b + ",");
                check += b;
            }

            packet.PackNumber = 1;
            packet.PackData = allData.ToString();
            packet.PackDataCheck = check & 0xFF;

            aPocketPCXML.TotalDataLength = aryDataStream.Length;
            aPocketPCXML.DataLengthPerPack = aryDataStream.Length;
            aPocketPCXML.TotalPacks = 1;
            aPocketPCXML.Packets = new Packet[] { packet };
            aPocketPCXML.DataStreamCheck = packet.PackDataCheck;

            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // An empty prefix mapped to the empty namespace keeps the serializer from adding its
            // default xsi and xsd declarations.
            ns.Add("", "");
            // Any existing file at FileName is overwritten.
            using (StreamWriter stream = new StreamWriter(FileName))
            {
                serializer.Serialize(stream, aPocketPCXML, ns);
            }
        }
    }
}
