/*
 * Checks that the loader's configured primary key column id refers to a column in its staging
 * schema. The message arguments are the pipeline's default-culture display name and then that
 * column id.
 */
namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    internal class LoaderPrimaryKeyColumnExistsValidationRule : IValidationRule
    {
        public LoaderPrimaryKeyColumnExistsValidationRule(IValidationContext validationContext)
        {
            this.ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.LoaderPrimaryKeyMissing;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(
                    this.ValidationContext.Pipeline.Name.Display.DefaultCultureValue)
                .Add(this.ValidationContext.Pipeline.Loader.PrimaryKeyColumnId.Value);

        public bool? Validate()
        {
            var columnId =
                this.ValidationContext.Pipeline.Loader.PrimaryKeyColumnId;

            // With no primary key column configured, the result is null, neither a pass nor a
            // failure.
            if (columnId == null)
            {
                return null;
            }

            // A null from the staging schema's indexer for this id is taken to mean the column is
            // absent.
            return
                this.ValidationContext.Pipeline.Loader.StagingSchema[columnId] != null;
        }
    }
}
