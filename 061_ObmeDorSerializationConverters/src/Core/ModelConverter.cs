/*
 * Converts a model between its domain state (IModelState) and its serialization shape (SModel), in
 * both directions. Each scalar is copied, each nested value goes to the matching injected
 * converter, and the semantic layer type goes through ConvertByName. The two methods must stay in
 * step: a property added to SModel needs both an assignment in the initializer and an argument to
 * the ModelState constructor. The class keeps no state of its own beyond the eight injected
 * converters, so one shared instance can serve every call.
 */
namespace ObmeDor.Serialization.Converters.Core;

using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using Pelvazo.Text;

/// <summary>
/// Registered as a single instance exposed as IModelConverter, so all consumers share one object,
/// and any field added here would be shared across every conversion.
/// </summary>
[SingleInstance(As = [typeof(IModelConverter)])]
public class ModelConverter(IModelNameConverter modelNameConverter,
                            IProcessConfigurationConverter processConfigurationConverter,
                            IParameterConverter parameterConverter,
                            IModelProcessOptionsConverter modelProcessOptionsConverter,
                            IModelProfileOptionsConverter modelProfileOptionsConverter,
                            ILocalizableStringConverter localizableStringConverter,
                            ICollationConverter collationConverter,
                            IODataUserCredentialsConverter reportingUserCredentialsConverter) : ReferenceTypeConverter<IModelState, SerializationModel.SModel>, IModelConverter
{
    /// <summary>
    /// Reads domainModel without a null check, so the argument must not be null. Several properties
    /// are renamed on the way: UserParameters becomes Parameters, ProcessOptions becomes
    /// ModelProcessOptions, ForceWarehouseOnly becomes WarehouseOnly, OptimizeForWarehouseReporting
    /// becomes OptimizeForWarehouse and ODataUserCredentials becomes ReportingUserCredentials.
    /// </summary>
    protected override SerializationModel.SModel ToSerializationModelWhenNotNull(IModelState domainModel)
    {
        // The [.. ] spreads enumerate the domain collections immediately, so each element
        // converter runs here and SModel receives materialized collections rather than deferred
        // queries. A null source collection makes Select throw ArgumentNullException.
        var serializationModel = new SerializationModel.SModel
                                     {
                                         Id = domainModel.Id,
                                         Name = modelNameConverter.ToSerializationModel(domainModel.Name),
                                         Description = localizableStringConverter.ToSerializationModel(domainModel.Description),
                                         ProcessConfigurations =
                                             [.. domainModel.ProcessConfigurations.Select(c => processConfigurationConverter.ToSerializationModel(c))],
                                         TimeZoneId = domainModel.TimeZoneId,
                                         DefaultCultureName = domainModel.DefaultCultureName,
                                         LastKnownCollation = collationConverter.ToSerializationModel(domainModel.LastKnownCollation),
                                         Parameters = [.. domainModel.UserParameters.Select(p => parameterConverter.ToSerializationModel(p))],
                                         ModelProcessOptions = modelProcessOptionsConverter.ToSerializationModel(domainModel.ProcessOptions),
                                         WarehouseOnly = domainModel.ForceWarehouseOnly,
                                         ProfileOptions = modelProfileOptionsConverter.ToSerializationModel(domainModel.ProfileOptions),
                                         OptimizeForWarehouse = domainModel.OptimizeForWarehouseReporting,
                                         DeployCalculations = domainModel.DeployCalculations,
                                         EnableOData = domainModel.EnableOData,
                                         ReportingUserCredentials = reportingUserCredentialsConverter.ToSerializationModel(domainModel.ODataUserCredentials),
                                         SemanticLayerType = domainModel.SemanticLayerType.ConvertByName<SerializationModel.SSemanticLayerType>(),
                                         SourceDimensionsVersion = domainModel.SourceDimensionsVersion,
                                         MeasuresHaveNamePriorityInTabular = domainModel.MeasuresHaveNamePriorityInTabular
                                     };

        return serializationModel;
    }

    /// <summary>
    /// Rebuilds a ModelState from an SModel, wrapping raw values such as Id, TimeZoneId and the
    /// boolean flags in their domain types.
    /// </summary>
    protected override IModelState ToDomainModelWhenNotNull(SerializationModel.SModel serializationModel)
    {
        var semanticLayerType = serializationModel.SemanticLayerType.ConvertByName<GarmeFen.Core.Resources.DataSources.SemanticLayerType>();

        // Arguments are positional and follow the ModelState constructor, not the SModel property
        // order; for example, LastKnownCollation comes after ProfileOptions here.
        // ProcessConfigurations and Parameters are passed as unevaluated Select queries, so their
        // element converters run only when ModelState enumerates them. A null source still throws
        // at once.
        return new ModelState(new DomainObjectId(serializationModel.Id),
                              modelNameConverter.ToDomainModel(serializationModel.Name),
                              localizableStringConverter.ToDomainModel(serializationModel.Description),
                              serializationModel.ProcessConfigurations.Select(c => processConfigurationConverter.ToDomainModel(c)),
                              new GarmeFen.Core.BclTimeZoneId(serializationModel.TimeZoneId),
                              serializationModel.DefaultCultureName,
                              serializationModel.Parameters.Select(p => parameterConverter.ToDomainModel(p)),
                              modelProcessOptionsConverter.ToDomainModel(serializationModel.ModelProcessOptions),
                              new ForceWarehouseOnly(serializationModel.WarehouseOnly),
                              modelProfileOptionsConverter.ToDomainModel(serializationModel.ProfileOptions),
                              collationConverter.ToDomainModel(serializationModel.LastKnownCollation),
                              new OptimizeForWarehouse(serializationModel.OptimizeForWarehouse),
                              new DeployCalculations(serializationModel.DeployCalculations),
                              new EnableOData(serializationModel.EnableOData),
                              reportingUserCredentialsConverter.ToDomainModel(serializationModel.ReportingUserCredentials),
                              semanticLayerType,
                              serializationModel.SourceDimensionsVersion,
                              new MeasuresHaveNamePriorityInTabular(serializationModel.MeasuresHaveNamePriorityInTabular));
    }
}
