/*
 * A WCF service contract that runs a script against HTML and returns a string. The IsValid getter
 * is also an operation contract, so it can be read remotely.
 */
using System.ServiceModel;

namespace Pelvazo.Web.Core
{
    [ServiceContract]
    public interface IOffScreenBrowser
    {
        [OperationContract]
        string RunScriptOnHtml(string html, string script);

        bool IsValid { [OperationContract] get; }
    }
}
