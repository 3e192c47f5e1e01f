// Stand-in for Microsoft.Owin.Security's back-channel certificate check (the package can't be had here), written from
// the callers: the metadata fetchers hand Validate to their WebRequestHandler as its server certificate callback.
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Microsoft.Owin.Security
{
    public interface ICertificateValidator
    {
        bool Validate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors);
    }
}
