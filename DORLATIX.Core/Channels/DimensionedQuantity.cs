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

        /// <summary>The value in the given unit; with no unit on either side it is the value itself.</summary>
        public double AsUnit(Unit unit)
        {
            return unit == null || StorageUnit == null ? Value : UnitsManager.Convert(StorageUnit, unit, Value);
        }

        public double AsSelectedUnit => UnitsManager.ConvertToSelected(StorageUnit, Value);

        /// <summary>The selected unit of the value's group; null for a value with no unit.</summary>
        public Unit SelectedUnit => StorageUnit == null ? null : UnitsManager.GetSelectedUnit((UnitType)StorageUnit.Id.GenericType);

        public string SelectedUnitAbbreviation
        {
            get
            {
                if (StorageUnit == null)
                    return string.Empty;
                return (UnitsManager.GetSelectedUnit((UnitType)StorageUnit.Id.GenericType) ?? StorageUnit).Abbreviation;
            }
        }

        public static bool operator <(DimensionedQuantity a, DimensionedQuantity b) => a.Value < b.AsUnit(a.StorageUnit);

        public static bool operator >(DimensionedQuantity a, DimensionedQuantity b) => a.Value > b.AsUnit(a.StorageUnit);

        public override string ToString() => valid ? string.Format("{0} {1}", Value, StorageUnit) : "Empty";
    }
}
