/*
 * Turns a step's lookup settings into an operation group and back, handing each column's settings
 * to the injected lookup settings converter and keeping list order both ways.
 */
namespace ObmeDor.Serialization.Converters.TransformSettings;

using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

/// <summary>
/// Saves a step's lookup settings as an operation group, one SLookup per looked-up column, in the settings' order
/// (as <see cref="CalculationTransformSettingsConverter"/> does for calculations).
/// </summary>
[SingleInstance(As = new[] { typeof(ILookupTransformSettingsConverter) })]
public class LookupTransformSettingsConverter : ReferenceTypeConverter<LookupTransformSettings, SStepOperationGroup>, ILookupTransformSettingsConverter
{
    private readonly ILookupSettingsConverter lookupSettingsConverter;

    public LookupTransformSettingsConverter(ILookupSettingsConverter lookupSettingsConverter)
    {
        this.lookupSettingsConverter = lookupSettingsConverter;
    }

    // The converted SLookup values are cast to SStepOperation to fit the group's list; empty
    // ColumnSettings gives an empty list.
    protected override SStepOperationGroup ToSerializationModelWhenNotNull(LookupTransformSettings domainModel) =>
        new()
        {
            StepOperations = domainModel.ColumnSettings.Select(s => lookupSettingsConverter.ToSerializationModel(s)).Cast<SStepOperation>().ToList()
        };

    // The cast to SLookup expects every operation in the group to be a lookup; any other
    // SStepOperation throws InvalidCastException when ToList enumerates.
    protected override LookupTransformSettings ToDomainModelWhenNotNull(SStepOperationGroup serializationModel) =>
        new(serializationModel.StepOperations.Select(s => lookupSettingsConverter.ToDomainModel((SLookup)s)).ToList());
}
