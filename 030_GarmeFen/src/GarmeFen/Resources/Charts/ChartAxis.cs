using System;
using GarmeFen.Core.Localization;
using Pelvazo.Olap;
using Pelvazo.Attributes;
using GarmeFen.Core.Cultures;
using Pelvazo.Mdx;

namespace GarmeFen.Resources.Charts
{
    /// <summary>
    /// Configurable chart axis (on either the top, bottom, left, or right of a chart). This is configurable
    /// in the designer.
    /// </summary>
    public class ChartAxis
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Axis title, also optionally taken by interpolating the source.
        /// </summary>
        public LocalizableString? Title { get; set; }

        /// <summary>
        /// If true, labels on the axis should be shown.
        /// </summary>
        public bool DisplayLabels { get; set; }

        /// <summary>
        /// If true, ticks (divisions on the axis) should be shown.
        /// </summary>
        public bool DisplayTicks { get; set; }

        /// <summary>
        /// How to appropriately format numbers on this axis.
        /// </summary>
        public DisplayUnitType ChartDisplayUnits { get; set; }

        /// <summary>
        /// How to appropriately format numbers on this axis.
        /// </summary>
        [CanBeNull]
        public NumberFormat? ChartDisplayFormat { get; set; }

        /// <summary>
        /// Currency symbol for labels. This is only used with <see cref="DisplayUnitType.Currency"/>.
        /// We don't use localized strings for this because the value is actually user configurable.
        /// </summary>
        public string ChartCurrencySymbol { get; set; }

        /// <summary>
        /// Number of decimal digits for labels. This is only used with <see cref="DisplayUnitType.Currency"/>
        /// and <see cref="DisplayUnitType.NonCurrency"/>.
        /// </summary>
        public int ChartDecimalPlaces { get; set; }

        public bool IsOpposite { get; set; }

        public bool IsReversed { get; set; }

        public bool IsLogarithmic { get; set; }

        public double? Minimum { get; set; }

        public double? Maximum { get; set; }

        public double? Interval { get; set; }

        /// <summary>
        /// Leaves every property at its type default; use the Guid constructor to get designer
        /// defaults.
        /// </summary>
        [ForXmlSerializationOnly]
        public ChartAxis() { }

        public ChartAxis(Guid id)
        {
            Id = id;
            SetDefaults();
        }

        /// <summary>
        /// Currency symbol and decimal places come from the current formatting culture when this
        /// runs, so the same call can give different results for different users.
        /// </summary>
        public void SetDefaults()
        {
            DisplayTicks = false;
            DisplayLabels = true;
            ChartDisplayUnits = DisplayUnitType.None;
            // The cube's own number format is the default until the user picks another.
            ChartDisplayFormat = NumberFormat.Cube;
            ChartCurrencySymbol = CurrentCultures.Formatting.NumberFormat.CurrencySymbol;
            ChartDecimalPlaces = CurrentCultures.Formatting.NumberFormat.NumberDecimalDigits;
            IsReversed = false;
            IsOpposite = false;
            IsLogarithmic = false;
            Title = null;
            // Null bounds and interval mean the chart chooses them itself.
            Minimum = null;
            Maximum = null;
            Interval = null;
        }
    }
}
