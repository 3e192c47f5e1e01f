using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    /// <summary>
    /// Abstracts creation of a single <see cref="IConstraint"/> based upon an earlier
    /// step.
    /// </summary>
    /// <typeparam name="TClause">Parent clause traits type.</typeparam>
    public interface IConstraintFactory<in TClause>
    {
        /// <summary>
        /// Builds one constraint from a single parent clause.
        /// </summary>
        IConstraint Create(TClause clause);
    }
}
