/*
 * Copies data source settings from source to target: it adds the user parameters the target lacks
 * and overwrites the disabled flag and the incremental load settings.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution;

[InstancePerDependency]
public class SolutionDataSourceSettingsCopier : ISolutionDataSourceSettingsCopier
{
    public void CopySettings(DataSourceResource source, DataSourceResource target)
    {
        // Parameters are matched by name, and a name the target already has is left untouched. For
        // example, source {A,B} and target {B} adds only A.
        source.Data.UserParameters
            .Where(candidateParameter => target.Data.UserParameters.None(p => p.Name == candidateParameter.Name))
            .ForEach(target.Data.AddParameter);

        target.Data.UserDisabled = source.Data.UserDisabled;
        target.Data.IncrementalLoadSettings = source.Data.IncrementalLoadSettings;
    }
}
