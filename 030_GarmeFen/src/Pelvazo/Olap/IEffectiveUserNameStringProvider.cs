/*
 * Builds an effective-user-name string for a query user and a storage engine.
 */
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Olap
{
    public interface IEffectiveUserNameStringProvider
    {
        string EffectiveUserNameString(QueryUser queryUser, StorageEngine storageEngine);
    }
}
