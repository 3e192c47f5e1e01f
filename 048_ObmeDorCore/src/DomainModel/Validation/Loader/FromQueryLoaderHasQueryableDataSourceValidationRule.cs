/*
 * Reports an error when the data source behind a query loader cannot be queried, as decided by the
 * injected queryable judge. On each Validate call the data source reference is resolved. Its
 * capabilities, settings and stored file are then passed to the judge, along with whether it has
 * any data gateway id. The message names the data source taken from the reference, without
 * resolving it.
 */
using System;
using System.Linq;

using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation.Transform;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class FromQueryLoaderHasQueryableDataSourceValidationRule : IValidationRule {
    public FromQueryLoaderHasQueryableDataSourceValidationRule(IValidationContext validationContext,
                                                               IFromDataSourceQueryLoader loader,
                                                               IIsDataSourceQueryableJudge isDataSourceQueryableJudge) {
        _loader                   = loader;
        _isDataSourceQueryableJudge = isDataSourceQueryableJudge;
        ValidationContext         = validationContext;
    }

    public Enum? Code => ValidationCode.DataSourceNotQueryable;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;
    /// <summary>
    /// Name is read from the reference itself, so building the message needs no resolution.
    /// </summary>
    public IStringFormatArguments MessageArguments => new StringFormatArguments(_loader.DataSource.Name);

    public bool? Validate() {
        IConfiguredDataSource dataSource = _loader.DataSource.Resolve();

        // The judge gets only whether DataGatewayId has any element, not the id itself.
        return _isDataSourceQueryableJudge.IsDataSourceQueryable(dataSource.Capabilities,
                                                                 dataSource.Settings,
                                                                 dataSource.StoredFile,
                                                                 dataSource.DataGatewayId.Any());
    }

    private readonly IFromDataSourceQueryLoader _loader;
    private readonly IIsDataSourceQueryableJudge _isDataSourceQueryableJudge;
}
