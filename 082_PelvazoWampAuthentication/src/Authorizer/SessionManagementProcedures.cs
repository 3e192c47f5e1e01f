/*
 * Procedure URIs for session meta calls: one acts on the whole realm, the other is filtered by
 * auth role.
 */
namespace Pelvazo.Wamp.Authentication.Authorizer
{
  public static class SessionManagementProcedures
  {
    public static readonly string ClearRegistrationsOnRealm = "wamp.session.kill_all";
    public static readonly string ClearRegistrationsByAuthRole = "wamp.session.kill_by_authrole";
  }
}
