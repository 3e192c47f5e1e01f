

/*
 * Reports an error when the warehouse of the current model server does not support unpivot, which
 * it reads from Capabilities.SupportsUnpivot.
 */
namespace ObmeDor.Core.DomainModel.Validation.Step {
    internal class UnpivotStepSupportedValidationRule : IValidationRule {
        private readonly IModelConnectionProvider _modelConnectionProvider;


        public UnpivotStepSupportedValidationRule(IValidationContext validationContext, IModelConnectionProvider modelConnectionProvider) {
            _modelConnectionProvider = modelConnectionProvider;
            ValidationContext = validationContext;
        }


        public System.Enum Code => ValidationCode.UnpivotStepNotSupportedByWarehouse;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments();


        public bool? Validate() {
            // With no ModelServer there is no warehouse whose capabilities could be read, so the
            // rule returns null instead of true or false.
            if (_modelConnectionProvider.ModelServer == null) {
                return null;
            }

            return _modelConnectionProvider.ModelServer.Warehouse.Capabilities.SupportsUnpivot;
        }
    }
}
