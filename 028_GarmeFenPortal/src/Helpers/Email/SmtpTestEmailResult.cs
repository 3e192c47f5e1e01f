/*
 * Holds an SMTP test email's outcome as a pass/fail flag and optional details, set only by the
 * constructor.
 */
namespace GarmeFen.Portal.Helpers.Email
{
    public class SmtpTestEmailResult
    {
        public SmtpTestEmailResult(bool result, string? details = null)
        {
            IsValid = result;
            Details = details;
        }

        public bool IsValid { get; private set; }
        public string? Details { get; private set; }
    }
}
