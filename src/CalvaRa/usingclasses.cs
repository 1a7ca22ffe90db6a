using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using VelleNix;
using VelleNix.Helpers;
using System.IO;

namespace CalvaRa
{
    /// <summary>
    /// Modification to the VelleNix.Unit class
    /// that allows selction of preferred unit.
    /// </summary>
    public class ChannelUnit : NotifyPropertyChangedBase
    {
        // Label that determines if channelname so add to string
        private string channelName;
        public string ChannelName { get { return channelName; } set { channelName = value; } }

        // Preferred Unit Units
        private List<Unit> units = null;
        [XmlIgnore]
        public List<Unit> Units
        {
            get { return units; }
        }

        // Currently Selected Unit
        private Unit selectedUnit = null;
        [XmlIgnore]
        public Unit SelectedUnit
        {
            get { return selectedUnit; }
            set
            {
                selectedUnit = value;
                // PreferredUnit and DisplayUnit derive from selectedUnit, so both are notified
                // too.
                OnPropertyChanged("SelectedUnit");
                OnPropertyChanged("PreferredUnit");
                OnPropertyChanged("DisplayUnit");
            }
        }

        /// <summary>
        /// Units and SelectedUnit are XmlIgnore, so only this base value is saved. Setting it
        /// rebuilds the selected unit, and Units is filled from its conversions only the first
        /// time. The getter needs a unit to be set already. The setter raises no change
        /// notifications.
        /// </summary>
        public Unit.UnitBase DisplayUnit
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
            get
            {
                return selectedUnit.Label;
            }
        }

        public ChannelUnit()
            : base()
        {
        }

    }

    public static class Alias
    {
        /// <summary>
        /// Null means not yet loaded. The list is read from disk on first access to Aliases.
        /// </summary>
        private static BindingList<DeviceAlias> aliases = null;
        // Set while the file could not be read, so saving does not replace the aliases in it.
        private static bool loadFailed;
        private static XmlSerializer serializer = new XmlSerializer(typeof(BindingList<DeviceAlias>));

        // Chooses default values of where to store the aliases
        private static string FileName
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\" +
                       Labeling.Display.AppName + @"\device_aliases.xml";
            }
        }

        public static BindingList<DeviceAlias> Aliases
        {
            get
            {
                if (aliases == null) Deserialize();
                return aliases;
            }
        }

        public static void Serialize()
        {
            Serialize(FileName);
        }

        public static void Serialize(string path)
        {
            // Nothing is written if the list was never loaded, or its file could not be read, so
            // an existing file is left untouched.
            if (aliases == null || loadFailed) return;

            if (!File.Exists(path))
            {
                FileInfo fi = new FileInfo(path);
                // Creates the folder on first save.
                if (!fi.Directory.Exists)
                {
                    fi.Directory.Create();
                }
            }

            // Will delete the file if there is nothing in aliases.
            if (aliases.Count == 0 && File.Exists(path))
            {
                try
                {
                    // An empty list removes the file rather than writing an empty document. A
                    // later load then starts with a new empty list.
                    File.Delete(path);
                }
                catch (IOException)
                {
                    // Only IOException is caught here.
                    System.Windows.Forms.MessageBox.Show("Unable to save alias settings.", "Unable to save");
                }
            }
            else
            {
                using (StreamWriter sw = new StreamWriter(path))
                {
                    serializer.Serialize(sw, aliases);
                    sw.Close();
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
                // A missing file is not an error; it gives an empty list.
                aliases = new BindingList<DeviceAlias>();
            }
            else
            {
                try
                {
                    using (StreamReader sr = new StreamReader(path))
                    {
                        // DTDs are ignored and no external resources are resolved while reading.
                        using (XmlReader xr = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                        {
                            aliases = (BindingList<DeviceAlias>)serializer.Deserialize(xr);
                        }
                        sr.Close();
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is InvalidOperationException)
                {
                    // A file that cannot be read or holds no alias list gives an empty list.
                    System.Windows.Forms.MessageBox.Show("Unable to load alias settings.", "Unable to load");
                    aliases = new BindingList<DeviceAlias>();
                    loadFailed = true;
                }
            }
        }

    }

}
