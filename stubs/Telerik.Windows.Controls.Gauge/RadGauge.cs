// Stand-in for the Telerik WPF gauge (commercial, not served): the gauge element the portal's KPI
// gauges find in their XAML by name and lay out; it holds its scale as content.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>A gauge: a content control whose content is its scale (or a panel of scales).</summary>
    public class RadGauge : ContentControl
    {
    }
}
