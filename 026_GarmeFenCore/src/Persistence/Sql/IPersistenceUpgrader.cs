/*
 * Upgrade step run without arguments that reports nothing back.
 */
namespace GarmeFen.Core.Persistence.Sql
{
    public interface IPersistenceUpgrader
    {
        void Upgrade();
    }
}
