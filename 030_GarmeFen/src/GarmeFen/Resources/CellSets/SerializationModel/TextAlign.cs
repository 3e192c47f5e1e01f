/*
 * Horizontal text alignment; Left is the zero value.
 */
namespace GarmeFen.Resources.CellSets.SerializationModel
{
    public enum TextAlign
    {
        Left, Center, Right
    }
}
