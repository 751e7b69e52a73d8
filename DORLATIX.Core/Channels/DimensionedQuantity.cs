using System.Globalization;
using DORLATIX.Channels.Units;

namespace DORLATIX.Channels
{
    /// <summary>
    /// A value with the unit it is stored in (null: no unit). Empty (the default) holds nothing and
    /// is not valid.
    /// </summary>
    public struct DimensionedQuantity
    {
        public static readonly DimensionedQuantity Empty = default(DimensionedQuantity);

        private readonly bool valid;

        public DimensionedQuantity(double value, Unit unit)
        {
            Value = value;
            StorageUnit = unit;
            valid = true;
        }

        public DimensionedQuantity(double value, UnitID unit)
            : this(value, UnitsManager.GetUnit(unit))
        {
        }

        public double Value { get; }

        public Unit StorageUnit { get; }

        public bool IsValid() => valid;

        /// <summary>Whether the quantity holds a value (it is not Empty).</summary>
        public bool IsSet => valid;

        /// <summary>The value in the given unit; with no unit on either side it is the value itself.</summary>
        public double AsUnit(Unit unit)
        {
            return unit == null || StorageUnit == null ? Value : UnitsManager.Convert(StorageUnit, unit, Value);
        }

        public double AsSelectedUnit => UnitsManager.ConvertToSelected(StorageUnit, Value);

        /// <summary>The selected unit of the value's group; null for a value with no unit.</summary>
        public Unit SelectedUnit => StorageUnit == null ? null : UnitsManager.GetSelectedUnit((UnitType)StorageUnit.Id.GenericType);

        public string SelectedUnitAbbreviation => StorageUnit == null ? string.Empty : (SelectedUnit ?? StorageUnit).Abbreviation;

        public static bool operator <(DimensionedQuantity a, DimensionedQuantity b) => a.Value < b.AsUnit(a.StorageUnit);

        public static bool operator >(DimensionedQuantity a, DimensionedQuantity b) => a.Value > b.AsUnit(a.StorageUnit);

        public static bool operator <=(DimensionedQuantity a, DimensionedQuantity b) => a.Value <= b.AsUnit(a.StorageUnit);

        public static bool operator >=(DimensionedQuantity a, DimensionedQuantity b) => a.Value >= b.AsUnit(a.StorageUnit);

        /// <summary>Equal when both are Empty, or both hold the same value once b is in a's unit.</summary>
        public static bool operator ==(DimensionedQuantity a, DimensionedQuantity b) => a.valid == b.valid && (!a.valid || a.Value == b.AsUnit(a.StorageUnit));

        public static bool operator !=(DimensionedQuantity a, DimensionedQuantity b) => !(a == b);

        public override bool Equals(object obj) => obj is DimensionedQuantity other && this == other;

        public override int GetHashCode() => valid ? Value.GetHashCode() : 0;

        // Arithmetic takes b in a's unit and gives the result in a's unit.
        public static DimensionedQuantity operator +(DimensionedQuantity a, DimensionedQuantity b) => new DimensionedQuantity(a.Value + b.AsUnit(a.StorageUnit), a.StorageUnit);

        public static DimensionedQuantity operator -(DimensionedQuantity a, DimensionedQuantity b) => new DimensionedQuantity(a.Value - b.AsUnit(a.StorageUnit), a.StorageUnit);

        public static DimensionedQuantity operator *(DimensionedQuantity a, DimensionedQuantity b) => new DimensionedQuantity(a.Value * b.AsUnit(a.StorageUnit), a.StorageUnit);

        public static DimensionedQuantity operator /(DimensionedQuantity a, DimensionedQuantity b) => new DimensionedQuantity(a.Value / b.AsUnit(a.StorageUnit), a.StorageUnit);

        /// <summary>
        /// The quantity as text that TryParse reads back under any culture: the value, then the
        /// unit's group and number ("12000 2:0"); the value alone for no unit, empty for Empty.
        /// </summary>
        public string ToStringInvariant()
        {
            if (!valid)
                return string.Empty;
            string value = Value.ToString("R", CultureInfo.InvariantCulture);
            return StorageUnit == null ? value : string.Format("{0} {1}:{2}", value, StorageUnit.Id.GenericType, StorageUnit.Id.SpecificType);
        }

        /// <summary>Reads what ToStringInvariant wrote; a plain number is a value with no unit.</summary>
        public static bool TryParse(string text, out DimensionedQuantity quantity)
        {
            quantity = Empty;
            string[] parts = (text ?? string.Empty).Trim().Split(new[] { ' ' }, 2);
            if (!double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                return false;
            UnitID unit = null;
            if (parts.Length > 1)
            {
                string[] id = parts[1].Trim().Split(':');
                if (id.Length != 2 || !byte.TryParse(id[0], out byte group) || !byte.TryParse(id[1], out byte number))
                    return false;
                unit = new UnitID(group, number);
            }
            quantity = new DimensionedQuantity(value, unit);
            return true;
        }

        public override string ToString() => valid ? string.Format("{0} {1}", Value, StorageUnit) : "Empty";
    }
}
