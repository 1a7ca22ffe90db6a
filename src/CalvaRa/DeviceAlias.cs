using System.Collections.Generic;

namespace CalvaRa
{
	/// <summary>
	/// Setting an alias name for a device channel or the entire device
	/// </summary>
	public class DeviceAlias
	{
    string iserialNumber;
    string ialias;
    List<ChannelUnit> ichannelUnits;

    public string SerialNumber
    {
      get { return iserialNumber; }
      set { iserialNumber = value; }
    }

    /// <summary>
    /// The alias name of the device channel or the entire device
    /// </summary>
    public string Alias
    {
      get { return ialias; }
      set { ialias = value; }
    }

    /// <summary>
    /// Device channel engineering units
    /// </summary>
    public List<ChannelUnit> ChannelUnits
    {
      get { return ichannelUnits; }
      set { ichannelUnits = value; }
    }

    /// <summary>
    /// The copy shares the same ChannelUnits list as the original, so adding or removing units
    /// through either one changes both.
    /// </summary>
    public DeviceAlias Clone()
    {
      return new DeviceAlias() 
      { 
        SerialNumber = this.SerialNumber, 
        Alias = this.Alias,
        ChannelUnits = this.ChannelUnits
      };
    }

    /// <summary>
    /// Null parts print as empty text, giving for example ": name" when no serial number is set.
    /// </summary>
    public override string ToString()
    {
      return this.SerialNumber + ": " + this.Alias;
    }
	}
}
