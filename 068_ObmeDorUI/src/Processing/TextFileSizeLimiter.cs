/*
 * Shortens text so that its UTF-8 size plus a truncation notice fits within a byte limit. Cuts
 * happen only at text-element boundaries, so no character or combining sequence is split.
 */
using System.Globalization;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Processing;

public static class TextFileSizeLimiter
{
    public static string LimitByteLength(string? messages, int maxBytes)
    {
        string truncationMessage = Environment.NewLine + ModellerText.Email_LogFileTruncated;

        int truncationMessageByteLength = System.Text.Encoding.UTF8.GetByteCount(truncationMessage);

        // Null or empty input is returned unchanged. Text that still fits when the notice's size
        // is added is also returned as is, without the notice.
        if (string.IsNullOrEmpty(messages) ||
            System.Text.Encoding.UTF8.GetBytes(messages).Length + truncationMessageByteLength <= maxBytes)
            return messages;

        var iterator = StringInfo.GetTextElementEnumerator(messages);
        var shortenedString = new System.Text.StringBuilder();

        // The running total starts at the notice's size, so kept elements plus the notice stay
        // within maxBytes. Example: limit 100, notice 30 bytes, text 90 bytes gives 120 > 100.
        // About 70 bytes of text are kept before the notice is appended.
        while (iterator.MoveNext())
        {
            truncationMessageByteLength += System.Text.Encoding.UTF8.GetByteCount(iterator.GetTextElement());

            if (truncationMessageByteLength <= maxBytes)
                shortenedString.Append(iterator.GetTextElement());
            else
            {
                shortenedString.Append(truncationMessage);
                break;
            }
        }

        return shortenedString.ToString();
    }
}
