/*
 * User message with a severity type and short and long texts, set only by the constructor; nulls
 * are accepted.
 */
namespace GarmeFen.Presentation.PivotTables;

public class FormattedMessage
{
    public FormattedMessage(MessageType type, string shortDescription, string description)
    {
        Type = type;
        ShortDescription = shortDescription;
        Description = description;
    }

    public MessageType Type { get; private set; }

    public string ShortDescription { get; private set; }

    public string Description { get; private set; }
}
