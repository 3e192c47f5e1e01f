/*
 * Builds an effective-roles string from connection info and a query user.
 */
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Olap
{
    public interface IEffectiveRolesStringProvider
    {
        string EffectiveRolesString(IDatabaseConnectionInfo connectionInfo, QueryUser queryUser);
    }
}
