namespace Pelvazo.Exceptions
{
    /// <summary>How <see cref="ExceptionExtensions.GetText"/> writes an exception and the exceptions it wraps.</summary>
    public enum ExceptionTextFormatting
    {
        /// <summary>Each exception's type, message and stack trace, as plain text.</summary>
        PlainText,
        /// <summary>Only the messages.</summary>
        Messages,
        /// <summary>Each exception's type and message, HTML-encoded.</summary>
        Html,
    }
}
