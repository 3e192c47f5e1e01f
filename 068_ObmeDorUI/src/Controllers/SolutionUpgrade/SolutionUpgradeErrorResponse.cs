using Pelvazo.Logging;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    /// <summary>
    ///   Using a class instead of string because string has too many conversions implicitly in/out.
    /// </summary>
    public class SolutionUpgradeErrorResponse : ISolutionUpgradeResponse, ILoggable
    {
        public SolutionUpgradeErrorResponse(string error)
        {
            Error = error;
        }

        public string Error { get; }


        public LogContent GetLogContent()
        {
            // Logged under the "error" category with the message as the only entry, so a null
            // error is logged as a null message.
            return new LogContent("error")
            {
                { "Message", Error }
            };
        }
    }
}
