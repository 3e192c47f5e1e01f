/*
 * Abstract error rule that gets a column name checker from the model server's warehouse and tests
 * the context column's database name with it; subclasses give only the Code.
 */
using System;
using ObmeDor.Core.ModelServers;

namespace ObmeDor.Core.DomainModel.Validation.StepColumn
{
    internal abstract class ColumnDatabaseNameValidationRule : IValidationRule
    {
        private IModelConnectionProvider modelConnectionProvider;
        public abstract Enum Code { get; }

        protected ColumnDatabaseNameValidationRule(IValidationContext validationContext, IModelConnectionProvider modelConnectionProvider)
        {
            this.modelConnectionProvider = modelConnectionProvider;
            ValidationContext = validationContext;
        }
        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Column.Name.Database);

        public bool? Validate()
        {
            // If ModelServer is null, or the factory returns no checker, Validate returns null,
            // which leaves the rule undecided rather than failed.
            var r = ModelServer?.Warehouse.NameCheckerFactory.CreateColumnNameChecker();
            return r?.IsNameValid(ValidationContext.Column.Name.Database);
        }

        /// <summary>
        /// This is read from the provider on every access and is not cached.
        /// </summary>
        private ILegacyModelServer ModelServer => modelConnectionProvider.ModelServer;
    }
}
