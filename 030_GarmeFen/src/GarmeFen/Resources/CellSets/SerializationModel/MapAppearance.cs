namespace GarmeFen.Resources.CellSets.SerializationModel
{
    /// <summary>
    /// A geographical chart's map settings as stored. The position (zoom, latitude, longitude) is
    /// read back only when all three are present.
    /// </summary>
    public record MapAppearance
    {
        public MapTheme Theme { get; init; }

        public bool ShowTiles { get; init; }

        public bool ShowMissing { get; init; }

        public bool AutoZoom { get; init; }

        public bool AllowViewerZoom { get; init; }

        public int? ZoomLevel { get; init; }

        public double? Latitude { get; init; }

        public double? Longitude { get; init; }

        public ShapeMapping[] Shapes { get; init; } = [];
    }
}
