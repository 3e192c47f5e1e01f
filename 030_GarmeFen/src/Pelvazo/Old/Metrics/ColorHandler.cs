using System.Collections.Generic;
using System.Drawing;

namespace Pelvazo.Old.Metrics
{
    /// <summary>
    /// Status colours of KPI bands (030's ScorecardResultNode, 028's scorecard helper and gauges): <c>count</c> colours
    /// from the first to the last, evenly spaced in RGB and alpha, both ends included (one colour: the first).
    /// </summary>
    public static class ColorHandler
    {
        public static IEnumerable<Color> GetColorsBetween(Color from, Color to, int count)
        {
            for (var i = 0; i < count; i++)
            {
                var t = count == 1 ? 0.0 : (double) i / (count - 1);
                yield return Color.FromArgb(
                    Step(from.A, to.A, t), Step(from.R, to.R, t), Step(from.G, to.G, t), Step(from.B, to.B, t));
            }
        }

        private static int Step(int from, int to, double t) => (int) System.Math.Round(from + (to - from) * t);
    }
}
