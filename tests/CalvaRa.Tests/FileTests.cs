/*
 * Tests three file writers against temporary files: the debug log, the PocketPC XML export and the
 * alias list. Each test gets a new, empty directory from TempFile, so no file from another run is
 * seen. Private static fields are changed through reflection and put back afterwards, as are the
 * debug setting and the alias list, because later tests in the same process share them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using CalvaRa.Properties;
using Xunit;

namespace CalvaRa.Tests
{
    public class FileTests
    {
        private static string TempFile(string name)
        {
            // A new GUID for each call gives every test an empty directory, so a check that a file
            // is absent cannot find one left by an earlier run.
            string dir = Path.Combine(Path.GetTempPath(), "calvara-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        [Fact]
        public void FileWriterRecordsOnlyWithRecordDebugAndCutsAtAnEntryPastTheLimit()
        {
            string file = TempFile("debug.txt");
            Settings.Default.RecordDebug = false;
            FileWriter.WriteString(file, "hidden");
            Assert.False(File.Exists(file));

            Settings.Default.RecordDebug = true;
            // The limit is a private static field, so it is lowered by reflection and restored in
            // finally; each entry is 38 characters, so six of them go well past 100 bytes and the
            // earliest must be cut.
            FieldInfo limit = typeof(FileWriter).GetField("BYTE_LIMIT", BindingFlags.Static | BindingFlags.NonPublic);
            object saved = limit.GetValue(null);
            try
            {
                limit.SetValue(null, 100);
                for (int i = 0; i < 6; i++)
                    FileWriter.WriteString(file, "entry " + i + " " + new string('x', 30));
            }
            finally
            {
                limit.SetValue(null, saved);
                Settings.Default.RecordDebug = false;
            }
            string[] lines = File.ReadAllLines(file);
            // After the cut, the file is expected to begin with a timestamp line, to have lost
            // entry 0, and to keep entry 5 as its last non-empty line.
            Assert.True(DateTime.TryParse(lines[0], out _));
            Assert.DoesNotContain(lines, l => l.StartsWith("entry 0"));
            Assert.StartsWith("entry 5", lines.Last(l => l != string.Empty));
        }

        [Fact]
        public void PocketPCXMLWritesLengthsChecksumsAndOnePacket()
        {
            string file = TempFile("data.xml");
            PocketPCXML.SerializeToXML(new byte[] { 200, 100 }, new byte[0], new byte[] { 255, 45, 1 }, file);
            XElement root = XElement.Load(file);
            Assert.Equal("VelleNix_PocketPC", root.Name.LocalName);
            Assert.Equal("2", (string)root.Element("ModelLength"));
            // The checks are byte sums modulo 256: 200 + 100 = 300 gives 44, the empty config
            // gives 0, and 255 + 45 + 1 = 301 gives 45 for both the packet and the whole stream.
            Assert.Equal("44", (string)root.Element("ModelCheck"));
            Assert.Equal("200,100,", (string)root.Element("ModelInfoBytes"));
            Assert.Equal("0", (string)root.Element("ConfigCheck"));
            Assert.Equal("1", (string)root.Element("TotalPacks"));
            XElement packet = root.Elements("Packets").Single();
            Assert.Equal("255,45,1,", (string)packet.Element("PackData"));
            Assert.Equal("45", (string)packet.Element("PackDataCheck"));
            Assert.Equal("45", (string)root.Element("DataStreamCheck"));
        }

        [Fact]
        public void AliasesRoundTripAnEmptyListDeletesTheFileAndAnUnreadableOneIsKept()
        {
            string file = TempFile("aliases.xml");
            // The program keeps one alias list for its life (WCFMessaging listens to it), so the
            // test puts it back afterwards.
            FieldInfo list = typeof(Alias).GetField("aliases", BindingFlags.Static | BindingFlags.NonPublic);
            object programList = Alias.Aliases;
            // Runs on the Ui thread; a failed assertion inside is rethrown to the test there.
            Ui.Run(() =>
            {
                // The file does not exist yet, and the one alias added next is read back with
                // Single, so loading the missing file leaves the list empty.
                Alias.Deserialize(file);
                Alias.Aliases.Add(new DeviceAlias
                {
                    SerialNumber = "100234",
                    Alias = "Freezer",
                    ChannelUnits = new System.Collections.Generic.List<ChannelUnit> { new ChannelUnit { ChannelName = "Temperature", DisplayUnit = VelleNix.Units.UnitBase.DegreesFahrenheit } }
                });
                Alias.Serialize(file);
                Alias.Deserialize(file);
                DeviceAlias loaded = Alias.Aliases.Single();
                Assert.Equal("Freezer", loaded.Alias);
                // DegreesFahrenheit is saved and read back with "°F" as its preferred unit.
                Assert.Equal("°F", loaded.ChannelUnits.Single().PreferredUnit);

                Alias.Aliases.Clear();
                Alias.Serialize(file);
                // Saving an empty list deletes the file instead of writing an empty one.
                Assert.False(File.Exists(file));

                // A file that holds no alias list loads as an empty list and is not deleted.
                File.WriteAllText(file, "<ArrayOfDeviceAlias><DeviceAlias>");
                Alias.Deserialize(file);
                Assert.Empty(Alias.Aliases);
                Alias.Serialize(file);
                Assert.Equal("<ArrayOfDeviceAlias><DeviceAlias>", File.ReadAllText(file));
                // A readable state again (no file), so the program's list is saved in later tests.
                File.Delete(file);
                Alias.Deserialize(file);
            });
            list.SetValue(null, programList);
        }
    }
}
