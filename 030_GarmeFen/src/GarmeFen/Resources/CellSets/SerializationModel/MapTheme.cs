/*
 * Map themes. Default is the zero value, and the light and dark themes each come with and without
 * labels.
 */
namespace GarmeFen.Resources.CellSets.SerializationModel
{
    public enum MapTheme
    {
        Default, Satellite, Light, LightNoLabels, Dark, DarkNoLabels
    }
}
