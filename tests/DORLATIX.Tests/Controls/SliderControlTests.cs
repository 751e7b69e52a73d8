using System.Threading.Tasks;
using System.Windows.Forms;
using DORLATIX.Channels;
using DORLATIX.Controls.DevX;
using Xunit;

namespace DORLATIX.Tests.Controls
{
    public class SliderControlTests
    {
        /// <summary>Passes mouse input to the slider as the window would.</summary>
        class Slider : SliderControl
        {
            public void Mouse(MouseButtons button, int x, bool down) =>
                (down ? (System.Action<MouseEventArgs>)OnMouseDown : OnMouseMove)(new MouseEventArgs(button, 1, x, 5, 0));
        }

        [Fact]
        public void DraggingTheSliderSetsItsValueWithinMinAndMax()
        {
            Ui.Run(async () =>
            {
                var form = new Form();
                // The bar starts at x = 1 and is 100 px wide.
                var slider = new Slider { Width = 103, Height = 20, Padding = new Padding(0), Precision = 0,
                    Min = new DimensionedQuantity(0, (Channels.Units.Unit)null), Max = new DimensionedQuantity(200, (Channels.Units.Unit)null) };
                form.Controls.Add(slider);
                form.Show();
                int changes = 0;
                slider.ValueChanged += (s, e) => changes++;

                slider.Mouse(MouseButtons.Left, 26, true);
                Assert.Equal(50, slider.Value.Value);
                // While the button is held, moving past the end stops at Max.
                slider.Mouse(MouseButtons.Left, 400, false);
                Assert.Equal(200, slider.Value.Value);
                Assert.Equal(2, changes);

                // A press outside the control changes nothing.
                slider.Mouse(MouseButtons.Left, 150, true);
                Assert.Equal(200, slider.Value.Value);
                await Task.Yield();
            });
        }
    }
}
