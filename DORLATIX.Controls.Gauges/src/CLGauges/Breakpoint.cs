using DORLATIX.Channels;
using System.Drawing;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    /// <summary>
    /// Represents a dependent, color gradient breakpoint on a gauge.
    /// </summary>
    public class Breakpoint
    {
        /// <summary>
        /// Gets the value on the range.
        /// </summary>
        public DimensionedQuantity Value { get; private set; }

        /// <summary>
        /// Gets the <see cref="Color"/> at that value.
        /// </summary>
        public Color Color { get; private set; }

        /// <summary>
        /// Both values are stored exactly as given, without validation, and cannot be changed
        /// afterwards.
        /// </summary>
        public Breakpoint(DimensionedQuantity value, Color color)
        {
            Value = value;
            Color = color;
        }

        /// <summary>
        /// Deconstructs <see cref="Value"/> and <see cref="Color"/> to variables <paramref name="value"/> and <paramref name="color"/>.
        /// </summary>
        /// <param name="value"><see cref="Value"/></param>
        /// <param name="color"><see cref="Color"/></param>
        public void Deconstruct(out DimensionedQuantity value, out Color color)
        {
            // Lets callers write var (value, color) = breakpoint; using C# tuple deconstruction.
            value = Value;
            color = Color;
        }
    }
}
