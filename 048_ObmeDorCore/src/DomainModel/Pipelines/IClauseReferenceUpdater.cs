/*
 * Applies reference updates to a clause it is given; the in modifier lets an updater of a base
 * clause type stand in for a derived one.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
    public interface IClauseReferenceUpdater<in T>
    {
        void UpdateClause(T clause);
    }
}
