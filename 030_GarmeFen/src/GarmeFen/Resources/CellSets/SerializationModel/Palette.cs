namespace GarmeFen.Resources.CellSets.SerializationModel
{
    /// <summary>
    /// The resource theme's accent colours in Accent1 to Accent6 order (PaletteConversion).
    /// </summary>
    public record Palette
    {
        public ThemeColor[] Colors { get; init; } = [];
    }
}
