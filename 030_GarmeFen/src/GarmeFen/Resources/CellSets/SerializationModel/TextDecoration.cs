/*
 * Text line decoration; None is the zero value, so an unset field means plain text.
 */
namespace GarmeFen.Resources.CellSets.SerializationModel
{
    public enum TextDecoration
    {
        None, Underline, OverLine, LineThrough
    }
}
