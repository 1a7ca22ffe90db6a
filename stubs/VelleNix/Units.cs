// Stand-in for the maker's device library VelleNix: the units the simulated loggers report.
using System.Collections.Generic;
using System.Linq;

namespace VelleNix.Units
{
    public enum UnitBase
    {
        DegreesCelsius,
        DegreesFahrenheit,
        Kelvin,
        PercentRH
    }

    public class Unit
    {
        // A value in this unit times scale plus offset gives the quantity's reference unit.
        private readonly string quantity;
        private readonly double scale;
        private readonly double offset;

        private static readonly Unit[] all =
        {
            new Unit(UnitBase.DegreesCelsius, "°C", "temperature", 1, 0),
            new Unit(UnitBase.DegreesFahrenheit, "°F", "temperature", 5.0 / 9.0, -160.0 / 9.0),
            new Unit(UnitBase.Kelvin, "K", "temperature", 1, -273.15),
            new Unit(UnitBase.PercentRH, "%RH", "humidity", 1, 0),
        };

        private Unit(UnitBase unitBase, string label, string quantity, double scale, double offset)
        {
            Base = unitBase;
            Label = label;
            this.quantity = quantity;
            this.scale = scale;
            this.offset = offset;
        }

        public UnitBase Base { get; private set; }

        public string Label { get; private set; }

        /// <summary>
        /// Every unit this one converts to, itself included.
        /// </summary>
        public IEnumerable<Unit> AllConversions
        {
            get { return all.Where(u => u.quantity == quantity); }
        }

        public static Unit GetUnitFromBase(UnitBase unitBase)
        {
            return all.First(u => u.Base == unitBase);
        }

        /// <summary>
        /// A value in this unit, expressed in the target unit of the same quantity.
        /// </summary>
        public double Convert(double value, Unit target)
        {
            return (value * scale + offset - target.offset) / target.scale;
        }

        public override string ToString()
        {
            return Label;
        }
    }
}
