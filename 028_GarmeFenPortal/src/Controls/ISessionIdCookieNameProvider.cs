/*
 * Provides the name of the session id cookie as a string.
 */
using System.Web;
using System.Web.SessionState;
using Pelvazo.DependencyInjection;
using Pelvazo.Reflection;

namespace GarmeFen.Portal.Controls
{
  public interface ISessionIdCookieNameProvider
  {
    string SessionIdCookieName { get; }
  }
}
