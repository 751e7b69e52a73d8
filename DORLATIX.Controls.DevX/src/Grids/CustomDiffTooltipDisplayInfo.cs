namespace DORLATIX.Controls.DevX.Grids
{
    /// <summary>
    /// Contains display information for a custom difference.
    /// </summary>
    public class CustomDiffTooltipDisplayInfo
    {
        /// <summary>
        /// Gets or sets a custom difference string.
        /// </summary>
        public string DifferenceString { get; set; }
        /// <summary>
        /// Gets or sets a custom string that shows the stock value.
        /// </summary>
        public string StockString { get; set; }

        /// <summary>
        /// Gets or sets the difference value.
        /// </summary>
        public double Difference { get; set; }
        /// <summary>
        /// Gets or sets the stock value.
        /// </summary>
        public double StockValue { get; set; }
    }
}
