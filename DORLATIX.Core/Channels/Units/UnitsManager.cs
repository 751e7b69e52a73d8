using System;
using System.Collections.Generic;
using System.Linq;

namespace DORLATIX.Channels.Units
{
    /// <summary>
    /// Converts values between units of one group and keeps the unit the user selected for each
    /// group. A value with no unit, or a unit not known here, passes unconverted.
    /// </summary>
    public static class UnitsManager
    {
        private static readonly object sync = new object();
        private static readonly Dictionary<UnitID, Unit> units = new Dictionary<UnitID, Unit>();
        private static readonly Dictionary<UnitType, Unit> selected = new Dictionary<UnitType, Unit>();

        static UnitsManager()
        {
            // The first unit listed of each group is selected at start.
            foreach (Unit unit in new[] { Unit.Speed.mph, Unit.Speed.kph, Unit.Speed.fps, Unit.Speed.mps, Unit.RPM.rpm,
                Unit.Accelleration.mphps, Unit.Accelleration.fpsps, Unit.Accel.NMpS2, Unit.Torque.FootPounds,
                Unit.Force.lbf, Unit.Force.N, Unit.Time.ms, Unit.Time.seconds, Unit.AFR.AfrGasoline, Unit.AFR.Lambda })
            {
                units[unit.Id] = unit;
                if (!selected.ContainsKey((UnitType)unit.Id.GenericType))
                    selected[(UnitType)unit.Id.GenericType] = unit;
            }
        }

        /// <summary>The kind of channel a value of this unit group is: every group is measured as a scalar.</summary>
        public static ChannelTypeID GetChannelTypeID(UnitType type)
        {
            return ChannelTypeID.Scalar;
        }

        /// <summary>The unit with this ID, or null for no unit or an unknown one.</summary>
        public static Unit GetUnit(UnitID id)
        {
            return id != null && units.TryGetValue(id, out Unit unit) ? unit : null;
        }

        public static Unit GetSelectedUnit(UnitType type)
        {
            lock (sync)
                return selected.TryGetValue(type, out Unit unit) ? unit : null;
        }

        /// <summary>Raised with the group, the old and the new unit when a group's selected unit changes.</summary>
        public static event Action<UnitType, Unit, Unit> OnSelectedUnitChanged;

        /// <summary>Makes this unit the selected one of its group.</summary>
        public static void SelectUnit(UnitID id)
        {
            Unit unit = GetUnit(id) ?? throw new ArgumentException("Unknown unit " + id, nameof(id));
            Unit old;
            lock (sync)
            {
                old = GetSelectedUnit((UnitType)id.GenericType);
                selected[(UnitType)id.GenericType] = unit;
            }
            if (old != unit)
                OnSelectedUnitChanged?.Invoke((UnitType)id.GenericType, old, unit);
        }

        /// <summary>The abbreviation of the group's selected unit; empty when the group has none.</summary>
        public static string GetSelectedUnitAbreviation(UnitType type)
        {
            return GetSelectedUnit(type)?.Abbreviation ?? string.Empty;
        }

        /// <summary>The abbreviation of the selected unit of this unit's group; empty for no unit.</summary>
        public static string GetSelectedUnitAbreviation(UnitID id)
        {
            return id == null ? string.Empty : GetSelectedUnitAbreviation((UnitType)id.GenericType);
        }

        public static string GetUnitTypeName(UnitType type)
        {
            return type.ToString();
        }

        /// <summary>The name of this unit's group.</summary>
        public static string GetUnitTypeName(UnitID id)
        {
            return id == null ? string.Empty : GetUnitTypeName((UnitType)id.GenericType);
        }

        public static string GetUnitName(UnitID id)
        {
            return GetUnit(id)?.Abbreviation ?? string.Empty;
        }

        /// <summary>The known units of one group, in the order they were listed.</summary>
        public static Unit[] GetUnitsForType(UnitType type)
        {
            return units.Values.Where(u => (UnitType)u.GenericType == type).ToArray();
        }

        /// <summary>
        /// Converts a value from one unit to another of the same group. An absolute value (a
        /// reading) takes the units' offsets into account; a difference (absolute false) does not.
        /// </summary>
        public static double Convert(UnitID from, UnitID to, double value, bool absolute = true)
        {
            if (from == to)
                return value;
            Unit fromUnit = GetUnit(from);
            Unit toUnit = GetUnit(to);
            if (fromUnit == null || toUnit == null)
                return value;
            if (from.GenericType != to.GenericType)
                throw new ArgumentException(string.Format("Cannot convert {0} to {1}.", fromUnit, toUnit));

            double baseValue = (value - (absolute ? fromUnit.Offset : 0.0)) / fromUnit.Multiplier;
            return baseValue * toUnit.Multiplier + (absolute ? toUnit.Offset : 0.0);
        }

        public static double ConvertToSelected(UnitID unit, double value, bool absolute = true)
        {
            Unit selectedUnit = unit == null ? null : GetSelectedUnit((UnitType)unit.GenericType);
            return selectedUnit == null ? value : Convert(unit, selectedUnit.Id, value, absolute);
        }

        public static double ConvertFromSelected(UnitID unit, double value, bool absolute = true)
        {
            Unit selectedUnit = unit == null ? null : GetSelectedUnit((UnitType)unit.GenericType);
            return selectedUnit == null ? value : Convert(selectedUnit.Id, unit, value, absolute);
        }
    }
}
