using DORLATIX.Channels.Units;
using System.ComponentModel.DataAnnotations.Schema;

namespace DORLATIX.Settings.models
{
    /// <summary>
    /// A stored value with the id of its unit (null: no unit); a row of DimensionedQuantities.
    /// </summary>
    public class DimensionedQuantityModel
    {
        public int Id { get; set; }

        public double Value { get; set; }

        /// <summary>The unit, kept in the UnitGenericType and UnitSpecificType columns.</summary>
        [NotMapped]
        public UnitID UnitId
        {
            get => UnitGenericType == null || UnitSpecificType == null ? null : new UnitID((byte)UnitGenericType, (byte)UnitSpecificType);
            set
            {
                UnitGenericType = value?.GenericType;
                UnitSpecificType = value?.SpecificType;
            }
        }

        public int? UnitGenericType { get; set; }

        public int? UnitSpecificType { get; set; }
    }
}
