/*
 * Carries a Power BI credential error message together with the dataset name, the workspace name
 * and the dataset URL. HelpLink returns a fixed help key.
 */
namespace ObmeDor.Core.Exceptions
{
    public class PowerBICredentialException : Exception
    {
        public PowerBICredentialException(string message, string datasetName, string workspaceName, string datasetUrl)
            : base(message)
        {
            DatasetName = datasetName;
            WorkspaceName = workspaceName;
            DatasetUrl = datasetUrl;
        }

        public string DatasetName { get; }
        public string WorkspaceName { get; }
        public string DatasetUrl { get; }

        public override string HelpLink => "E_PowerBIFirstTime";
    }
}
