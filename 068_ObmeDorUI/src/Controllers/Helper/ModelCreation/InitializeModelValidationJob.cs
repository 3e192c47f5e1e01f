using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.ModelWizard.Validation;

using SerilogLogger = Serilog.ILogger;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    /// <summary>
    /// Validates the new model against the initialized-model rules before its warehouse and cube are created: a
    /// warehouse or a cube that still needs initialization is recorded (the creation jobs then run for it); any other
    /// error blocks the creation, and the job fails with a ValidationException.
    /// </summary>
    public class InitializeModelValidationJob : Job, IInitializeModelValidationJob
    {
        private readonly IValidator _validator;
        private readonly ModelInitializedRuleSet _ruleSet;

        public InitializeModelValidationJob(IValidator validator, ModelInitializedRuleSet ruleSet)
        {
            _validator = validator;
            _ruleSet = ruleSet;
        }

        public bool WarehouseNotInitialized { get; private set; }
        public bool CubeNotInitialized { get; private set; }
        public IReadOnlyList<IValidationResult> BlockingErrors { get; private set; } = Array.Empty<IValidationResult>();

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.RunParentsThenThrow;

        protected override void PerformAction(SerilogLogger logger, CancellationToken cancellationToken)
        {
            var errors = _validator.ValidateSeverity(_ruleSet, Severity.Error, cancellationToken).ToList();
            WarehouseNotInitialized = errors.Any(e => Equals(e.Code, ValidationCode.WarehouseNeedsInitialization));
            CubeNotInitialized = errors.Any(e => Equals(e.Code, WizardValidationCode.CubeNeedsInitialization));
            BlockingErrors = errors
                .Where(e => !Equals(e.Code, ValidationCode.WarehouseNeedsInitialization) && !Equals(e.Code, WizardValidationCode.CubeNeedsInitialization))
                .ToList();
            if (BlockingErrors.Count > 0)
            {
                throw new ValidationException();
            }
        }
    }
}
