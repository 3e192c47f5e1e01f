/*
 * An upgrade step tagged with the database version it upgrades from.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Core.Initialization
{
    [RegisterAllImplementations]
    public interface ISystemUpgrader
    {
        int FromDatabaseVersion { get; }
        void Upgrade();
    }
}
