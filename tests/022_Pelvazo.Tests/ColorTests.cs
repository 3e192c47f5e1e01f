/*
 * Hue 10 rotated by -300 gives -290, which wraps to 70; the range allows for float rounding.
 */
using Xunit;

namespace Pelvazo.Colors.Tests
{
    public class ColorTests
    {
        [Fact]
        public void Rotating_a_hue_back_past_zero_wraps_round_the_colour_wheel()
        {
            var rotated = ColorFactory.FromHsla(10, 1, 0.5f, 1).RotateHue(-300);

            Assert.InRange(rotated.GetHue(), 69f, 71f);
        }
    }
}
