using System;
using System.IO;
using System.Text;
using DeviceCommunications;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace CalvaRa
{
    /*--Class to Serialize the XML Data--*/
    [XmlRoot("VelleNix_PocketPC")]
    public class PocketPCXML
    {
        /// <summary>
        /// Each Length field gives the byte count of its source array, not the length of the
        /// string.
        /// </summary>
        public int ModelLength;
        //--Keeping user's model info. in the form of  byte array br/ cannot serialize byte array---
        public string ModelInfoBytes = String.Empty;

        public int ModelCheck;
        public int ConfigLength;
        public string ConfigurationBytes = String.Empty;

        public int ConfigCheck;
        public int TotalDataLength;
        public int DataLengthPerPack;
        public int TotalPacks;

        [XmlElement]
        public Packet[] Packets;

        public int DataStreamCheck;//calculated checksum to verify full datastream downloaded

        /// <summary>
        /// The XmlSerializer needs a parameterless constructor. Instances are only made by
        /// SerializeToXML.
        /// </summary>
        private PocketPCXML()
        {
        }

        public static void SerializeToXML(byte[] aryReceivedModelInfo, byte[] aryReceivedConfiguration, byte[] aryDataStream, String FileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(PocketPCXML));
            PocketPCXML objXMLData = new PocketPCXML();
            String strConfigData = String.Empty;
            int iCheckSum = 0;
            foreach (Byte b in aryReceivedModelInfo)//--- breakdown model byte array and put them in xml obj---
            {
                // Each byte is written in decimal followed by a comma. For example, {12, 0, 255}
                // gives "12,0,255,", with a trailing comma.
                strConfigData += b + ",";
                iCheckSum += b;
            }
            objXMLData.ModelInfoBytes = strConfigData;//--- save the string in obj---
            // The checksum is the low 8 bits of the byte sum. For example, bytes 200 and 100 sum
            // to 300, and 300 & 0xFF = 44. An empty array gives 0.
            objXMLData.ModelCheck = iCheckSum & 0XFF;
            objXMLData.ModelLength = aryReceivedModelInfo.Length;

            strConfigData = String.Empty;
            iCheckSum = 0;
            foreach (Byte b in aryReceivedConfiguration)//--- breakdown configurations byte array and put them in xml obj---
            {
                strConfigData += b + ",";
                iCheckSum += b;
            }
            objXMLData.ConfigurationBytes = strConfigData;//--- save the string in obj---
            objXMLData.ConfigCheck = iCheckSum & 0XFF;
            objXMLData.ConfigLength = aryReceivedConfiguration.Length;

            iCheckSum = 0;
            Packet pckStream = new Packet();
            // Each byte takes at most 4 characters, "255,", so this capacity avoids growing the
            // builder.
            StringBuilder DataStringBuilder = new StringBuilder(aryDataStream.Length * 4);//estimate initial capacity to save memory allocations during appends, each character in a byte array [0-255] takes 1-3 chars (up to 4 chars for a comma to keep it simple)
            foreach (Byte b in aryDataStream)//--- breakdown data stream into bytes of its own, data stream is already in Packet struct format ---
            {
                DataStringBuilder.Append(b + ",");
                iCheckSum += b;
            }
            // The whole stream goes into one packet numbered 1. So the per-pack length equals the
            // total length, and DataStreamCheck equals the packet's checksum.
            pckStream.PackNumber = 1;
            pckStream.PackData = DataStringBuilder.ToString();
            pckStream.PackDataCheck = iCheckSum & 0XFF;

            objXMLData.TotalDataLength = aryDataStream.Length;
            objXMLData.DataLengthPerPack = aryDataStream.Length;
            objXMLData.TotalPacks = 1;
            objXMLData.Packets = new Packet[] { pckStream };
            objXMLData.DataStreamCheck = pckStream.PackDataCheck;

            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // An empty prefix and namespace stop the serializer adding the xsi and xsd
            // declarations to the root.
            ns.Add("", "");

            // An existing file is overwritten. StreamWriter writes UTF-8 by default.
            using (StreamWriter writer = new StreamWriter(FileName))
            {
                serializer.Serialize(writer, objXMLData, ns);
            }
        }
    }
}
