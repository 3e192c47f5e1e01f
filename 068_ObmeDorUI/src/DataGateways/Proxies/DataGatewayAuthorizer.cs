/*
 * Sets the permissions for sessions that authenticated with a gateway token. They may register any
 * procedure and may never publish or subscribe. They may call only status-notifier procedures and
 * certain session-management procedures.
 */
using GarmeFen.Core.Settings.New;
using Pelvazo.DataGateway.Api;
using Pelvazo.Wamp.Authentication;
using Authorizer = Pelvazo.Wamp.Authentication.Authorizer;

namespace ObmeDor.UI.DataGateways.Proxies;

public class DataGatewayAuthorizer : IAuthorizer
{
    public bool CanRegister(string procedure)
    {
        return true;
    }

    public bool CanCall(string procedure)
    {
        // Because && binds tighter than ||, clearing registrations on the realm is allowed only
        // while the switch is enabled. Clearing by auth role is always allowed.
        return procedure.StartsWith(nameof(IDataGatewayStatusNotifier)) ||
               ModellerSwitch.EnableDataGatewayWampKillAllPermissions.Enabled && procedure == Authorizer.SessionManagementProcedures.ClearRegistrationsOnRealm ||
               procedure == Authorizer.SessionManagementProcedures.ClearRegistrationsByAuthRole;
    }

    public bool CanPublish(string topicUri)
    {
        return false;
    }

    public bool CanSubscribe(string topicUri)
    {
        return false;
    }
}
