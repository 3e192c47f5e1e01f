namespace GarmeFen.Resources.Dashboards
{ 
    /// <summary>
    /// Default is zero, so unset values mean Default.
    /// </summary>
    public enum ImageDisplay{Default, Center, Fit, Stretch, Crop, Fill}
}
