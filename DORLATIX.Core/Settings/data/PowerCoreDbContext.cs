/*
 * Opens the SQLite settings file at a given path and maps gauge properties, their breakpoints and
 * their stored values to three tables. The static constructor stops Entity Framework from creating
 * or checking the database itself. Each instance instead runs the Schema script, whose IF NOT
 * EXISTS clauses leave existing tables and rows alone. OnModelCreating ties every navigation to
 * the key column that Schema declares for it.
 */
using DORLATIX.Settings.models;
using System.Data.Entity;
using System.Data.SQLite;

namespace DORLATIX.Settings.data
{
    /// <summary>
    /// The settings database, one SQLite file. Entity Framework cannot create SQLite tables, so
    /// each context creates the ones the file lacks from <see cref="Schema"/>.
    /// </summary>
    [DbConfigurationType(typeof(SQLiteDbConfiguration))]
    public class PowerCoreDbContext : DbContext
    {
        /// <summary>The tables and columns the model below maps to.</summary>
        private const string Schema =
            "CREATE TABLE IF NOT EXISTS DimensionedQuantities (" +
            "Id INTEGER PRIMARY KEY AUTOINCREMENT, Value REAL NOT NULL, UnitGenericType INTEGER, UnitSpecificType INTEGER);" +
            "CREATE TABLE IF NOT EXISTS GaugeProperties (" +
            "GaugeType INTEGER NOT NULL, ChannelSourceType INTEGER NOT NULL, ChannelSourceIndex INTEGER NOT NULL, " +
            "Name TEXT, Precision INTEGER NOT NULL, Ticks INTEGER NOT NULL, PinMinMax BIT NOT NULL, " +
            "MinValueId INTEGER, MaxValueId INTEGER, ReferenceValueId INTEGER, " +
            "PRIMARY KEY (GaugeType, ChannelSourceType, ChannelSourceIndex));" +
            "CREATE TABLE IF NOT EXISTS Breakpoints (" +
            "Id INTEGER PRIMARY KEY AUTOINCREMENT, GaugeType INTEGER NOT NULL, ChannelSourceType INTEGER NOT NULL, " +
            "ChannelSourceIndex INTEGER NOT NULL, ValueId INTEGER NOT NULL, Color INTEGER NOT NULL);";

        static PowerCoreDbContext()
        {
            // With no initializer, first use neither creates nor validates the database; the
            // tables come only from Schema.
            Database.SetInitializer<PowerCoreDbContext>(null);
        }

        /// <summary>
        /// Passing true makes the context own the SQLite connection and dispose it with itself.
        /// </summary>
        public PowerCoreDbContext(string dbFilePath)
            : base(new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = dbFilePath }.ConnectionString), true)
        {
            // This runs for every context before any query, so a new or empty file gets its tables
            // first.
            Database.ExecuteSqlCommand(Schema);
        }

        public DbSet<GaugePropertiesModel> GaugeProperties { get; set; }

        public DbSet<BreakpointModel> Breakpoints { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<DimensionedQuantityModel>().ToTable("DimensionedQuantities");

            var gaugeProperties = modelBuilder.Entity<GaugePropertiesModel>().ToTable("GaugeProperties");
            // The key's column order matches the PRIMARY KEY in Schema.
            gaugeProperties.HasKey(p => new { p.GaugeType, p.ChannelSourceType, p.ChannelSourceIndex });
            // WithMany() without a property gives DimensionedQuantities no back navigation; the
            // MinValueId column holds the referenced row's Id, or null.
            gaugeProperties.HasOptional(p => p.MinValue).WithMany().Map(m => m.MapKey("MinValueId"));
            gaugeProperties.HasOptional(p => p.MaxValue).WithMany().Map(m => m.MapKey("MaxValueId"));
            gaugeProperties.HasOptional(p => p.ReferenceValue).WithMany().Map(m => m.MapKey("ReferenceValueId"));
            // Each breakpoint stores its gauge's three key values in those columns, in key order;
            // WithRequired means a breakpoint cannot be saved without a gauge.
            gaugeProperties.HasMany(p => p.Breakpoints).WithRequired()
                .Map(m => m.MapKey("GaugeType", "ChannelSourceType", "ChannelSourceIndex"));

            // Required, matching the NOT NULL ValueId column.
            modelBuilder.Entity<BreakpointModel>().ToTable("Breakpoints")
                .HasRequired(b => b.Value).WithMany().Map(m => m.MapKey("ValueId"));
        }
    }
}
