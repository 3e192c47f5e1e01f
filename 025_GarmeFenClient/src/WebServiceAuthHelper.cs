using System.Net;

namespace GarmeFen.Client
{
    /// <summary>
    /// Signs in to the portal before the SOAP calls: a GET of User/WindowsChallenge with the
    /// process's Windows credentials, keeping the cookies the portal sets (as PublishModel does for
    /// its HTTP calls). The answer itself is not inspected.
    /// </summary>
    public static class WebServiceAuthHelper
    {
        public static CookieContainer ChallengeAndReceiveCookies(string server)
        {
            var cookies = new CookieContainer();
            var request = (HttpWebRequest)WebRequest.Create(server.TrimEnd('/') + "/User/WindowsChallenge");
            request.UseDefaultCredentials = true;
            request.CookieContainer = cookies;
            PelvazoClientHttpRequestHelper.SetupRequest(request);
            try
            {
                request.GetResponse().Dispose();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                ex.Response.Dispose();
            }
            return cookies;
        }
    }
}
