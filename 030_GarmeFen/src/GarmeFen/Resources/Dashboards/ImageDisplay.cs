namespace GarmeFen.Resources.Dashboards
{ 
    /// <summary>
    /// Default is zero, so unset values mean Default.
    /// </summary>
    // Automatic, Tile, NoRepeat and Monochrome are named by 028's DashboardOptionProvider (its image display menu);
    // appended, so the numbers above stay. Printing sizes them as it sizes Default (downscaling only).
    public enum ImageDisplay{Default, Center, Fit, Stretch, Crop, Fill, Automatic, Tile, NoRepeat, Monochrome}
}
