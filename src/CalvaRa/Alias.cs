using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;
using MTCommon;
using VelleNix;
using VelleNix.Units;

namespace CalvaRa
{
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true )]
    public class DeviceAlias
    {
        public string SerialNumber { get; set; }

        public string Alias { get; set; }

        public List<ChannelUnit> ChannelUnits { get; set; }

        public DeviceAlias Clone()
        {
            return new DeviceAlias() { SerialNumber = SerialNumber, Alias = Alias, ChannelUnits = ChannelUnits };
        }

        public override string ToString()
        {
            return SerialNumber + ": " + Alias;
        }
    }
	
	[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true )]
    public class ChannelUnit : NotifyPropertyChangedBase
    {
        private List<Unit> units;
        private Unit selectedUnit;

        public string ChannelName { get; set; }

        public UnitBase DisplayUnit
        {
            get
            {
                return selectedUnit.Base;
            }
            set
            {
                selectedUnit = Unit.GetUnitFromBase(value);

                if (units == null)
                {
                    units = new List<Unit>(selectedUnit.AllConversions);
                }
            }
        }

        [XmlIgnore]
        public string PreferredUnit
        {
            get { return selectedUnit.Label; }
        }

        [XmlIgnore]
        public List<Unit> Units
        {
            get { return units; }
        }

        [XmlIgnore]
        public Unit SelectedUnit
        {
            get { return selectedUnit; }
            set
            {
                selectedUnit = value;
                OnPropertyChanged("SelectedUnit");
                OnPropertyChanged("PreferredUnit");
                OnPropertyChanged("DisplayUnit");
            }
        }
    }

    public static class Alias
    {
        private static BindingList<DeviceAlias> aliases = null;
        // Set while the file could not be read, so saving does not replace the aliases in it.
        private static bool loadFailed;
        private static XmlSerializer serializer = new XmlSerializer(typeof(BindingList<DeviceAlias>));

        private static string FileName
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + Labeling.Display.AppName + "\\device_aliases.xml"; }
        }
        public static BindingList<DeviceAlias> Aliases
        {
            get
            {
                if (aliases == null)
                {
                    Deserialize();
                }
                return aliases;
            }
        }

        public static void Serialize()
        {
            Serialize(FileName);
        }

        public static void Serialize(string path)
        {
            if (aliases == null || loadFailed)
            {
                return;
            }

            if (!File.Exists(path))
            {
                FileInfo info = new FileInfo(path);
                if (!info.Directory.Exists)
                {
                    info.Directory.Create();
                }
            }

            if (aliases.Count == 0 && File.Exists(path))
            {
                try
                {
                    File.Delete(path);
                }
                catch (IOException)
                {
                    MessageBox.Show("Unable to save alias settings.", "Unable to save");
                }
            }
            else
            {
                using (StreamWriter writer = new StreamWriter(path))
                {
                    serializer.Serialize(writer, aliases);
                    writer.Close();
                }
            }
        }

        public static void Deserialize()
        {
            Deserialize(FileName);
        }

        public static void Deserialize(string path)
        {
            loadFailed = false;
            if (!File.Exists(path))
            {
                aliases = new BindingList<DeviceAlias>();
                return;
            }

            try
            {
                using (StreamReader reader = new StreamReader(path))
                {
                    aliases = (BindingList<DeviceAlias>)serializer.Deserialize(reader);
                    reader.Close();
                }
            }
            catch (Exception ex) when (ex is IOException || ex is InvalidOperationException)
            {
                MessageBox.Show("Unable to load alias settings.", "Unable to load");
                aliases = new BindingList<DeviceAlias>();
                loadFailed = true;
            }
        }
    }
}
