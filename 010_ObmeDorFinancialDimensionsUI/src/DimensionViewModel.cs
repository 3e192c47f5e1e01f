using Pelvazo.Attributes;

namespace ObmeDor.FinancialDimensionsUI
{
    /// <summary>
    /// One dimension a connector reports, as the add-dimensions screen lists it: its id (what the
    /// selection sends back), display name, and whether the model already has its pipeline.
    /// </summary>
    [UsedInTypeScript]
    public class DimensionViewModel
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public bool IsExisting { get; set; }
    }
}
