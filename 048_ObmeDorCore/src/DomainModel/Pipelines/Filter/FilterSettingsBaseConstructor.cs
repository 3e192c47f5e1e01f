namespace ObmeDor.Core.DomainModel.Pipelines.Filter {
    /// <summary>
    /// The constructor the filter settings (loader and transform filters) start from: the given root
    /// clause group (the parameterless constructor passes a fresh empty one).
    /// </summary>
    public abstract partial class FilterSettingsBase<TClause> {
        protected FilterSettingsBase(IMutableClauseGroup<TClause> rootClauseGroup) {
            RootClauseGroup = rootClauseGroup;
        }
    }
}
