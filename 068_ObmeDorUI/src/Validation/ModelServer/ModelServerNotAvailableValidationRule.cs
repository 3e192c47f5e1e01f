namespace ObmeDor.UI.Validation.ModelServer
{
    using System;
    using Core.DomainModel.Validation;
    using Helper;
    using Pelvazo.Collections;

    /// <summary>
    /// Fails when the model has no model server (or its warehouse is missing): the rule sets yield
    /// it in place of the server rules they cannot run.
    /// </summary>
    internal class ModelServerNotAvailableValidationRule : IValidationRule
    {
        private readonly IModelServerProvider _modelServerProvider;

        public ModelServerNotAvailableValidationRule(
            IValidationContext validationContext,
            IModelServerProvider modelServerProvider)
        {
            _modelServerProvider = modelServerProvider;
            ValidationContext = validationContext;
        }

        public Enum Code => ModelServerValidationCode.ModelServerNotAvailable;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
            => _modelServerProvider.ModelServer.Select(s => s.Warehouse).OrNull() != null;
    }
}
