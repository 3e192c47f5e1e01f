
/*
 * Describes a CSV dialect: delimiter, escape, quote and comment characters, the text for null, a
 * header flag and the newline string.
 */
namespace ObmeDor.Core.Relational
{
    public interface ICsvFormat
    {
        char Delimiter { get; }
        char Escape { get; }
        char Quote { get; }
        char Comment { get; }
        string NullValue { get; }
        bool HasHeader { get; }
        string NewLine { get; }       
    }
}
