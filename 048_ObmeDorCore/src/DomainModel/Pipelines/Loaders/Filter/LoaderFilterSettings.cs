using System;
using ObmeDor.Core.DomainModel.Pipelines.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter
{
    /// <summary>
    /// Filter settings for a loader.
    /// </summary>
    public class LoaderFilterSettings : FilterSettingsBase<LoaderClause>
    {
        /// <summary>
        /// Initializes a <see cref="LoaderFilterSettings"/>.
        /// </summary>
        public LoaderFilterSettings()
        {
        }

        /// <summary>
        /// Initializes a <see cref="LoaderFilterSettings"/>.
        /// </summary>
        public LoaderFilterSettings(IMutableClauseGroup<LoaderClause> rootClauseGroup) : base(rootClauseGroup)
        {
        }

        /// <inheritdoc />
        protected override LoaderClause InstantiateClause(Guid clauseId)
        {
            // Clauses created by the base settings class get the same empty-literal default as any
            // new LoaderClause.
            return new LoaderClause(clauseId);
        }
    }
}
