using System;

namespace DORLATIX.Maps
{
    /// <summary>
    /// A tune table of any dimension: what it holds (Type), its identity (guid, IDName), whether it
    /// is shown, the definition it was made from (Source), and its axes.
    /// </summary>
    public abstract class Table : ICloneable
    {
        public Guid guid { get; set; } = Guid.NewGuid();

        public string IDName { get; set; }

        public TableType Type { get; set; }

        /// <summary>Secondary for the secondary injectors' fuel tables (the SFM's), else Primary.</summary>
        public FuelInjector FuelInjectors => Type == TableType.FuelSecondary ? FuelInjector.Secondary : FuelInjector.Primary;

        public bool Visible { get; set; } = true;

        /// <summary>What the table was made from (e.g. a table definition of a flash document).</summary>
        public object Source { get; set; }

        public abstract int AxisCount { get; }

        public abstract Axis GetAxis(int index);

        public abstract object Clone();
    }
}
