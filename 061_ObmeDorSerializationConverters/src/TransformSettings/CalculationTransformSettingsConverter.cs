/*
 * Converts calculation transform settings to and from a serialized step operation group, one
 * calculation per column setting. Each item goes through the injected calculation settings
 * converter from the Core namespace, which is set once in the constructor.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.TransformSettings {
    /// <summary>
    /// An implementation of <see cref="ICalculationTransformSettingsConverter"/>.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ICalculationTransformSettingsConverter) })]
    public class CalculationTransformSettingsConverter : ReferenceTypeConverter<CalculationTransformSettings, SStepOperationGroup>, ICalculationTransformSettingsConverter {
        private readonly Core.ICalculationSettingsConverter calculationSettingsConverter;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CalculationTransformSettingsConverter(Core.ICalculationSettingsConverter calculationSettingsConverter) {
            this.calculationSettingsConverter = calculationSettingsConverter;
        }

        /// <summary>
        /// Converts a domainModel to serialization model when not null.
        /// </summary>
        protected override SStepOperationGroup ToSerializationModelWhenNotNull(CalculationTransformSettings domainModel) {
            // Cast<SStepOperation> turns each converted calculation into the element type of
            // StepOperations so the list can be assigned. The order of the list follows
            // ColumnSettings.
            return new SStepOperationGroup {
                StepOperations = domainModel.ColumnSettings.Select(c => calculationSettingsConverter.ToSerializationModel(c)).Cast<SStepOperation>().ToList()
            };
        }

        /// <summary>
        /// Converts a serializationModel to domain model when not null.
        /// </summary>
        protected override CalculationTransformSettings ToDomainModelWhenNotNull(SStepOperationGroup serializationModel) {
            // Each operation is cast to SCalculation, so a group holding any other kind of step
            // operation throws InvalidCastException. An empty group gives settings with no
            // columns, and the list is materialized before the constructor sees it.
            return new CalculationTransformSettings(
                serializationModel.StepOperations.Select(s => calculationSettingsConverter.ToDomainModel((SCalculation)s)).ToList());
        }
    }
}
