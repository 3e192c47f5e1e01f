/*
 * Fails when an expression refers to parameters that the injected checker cannot resolve. The
 * caller supplies the validation code, so the same check can be reported under different codes.
 */
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class PipelineExpressionParametersExistValidationRule : IValidationRule
{
    private readonly string _expression;
    private readonly IExpressionParametersExistChecker _expressionParametersExistChecker;
    private readonly ValidationCode _validationCode;

    internal PipelineExpressionParametersExistValidationRule(
        IValidationContext validationContext,
        string expression,
        IExpressionParametersExistChecker expressionParametersExistChecker,
        ValidationCode validationCode)
    {
        ValidationContext = validationContext;
        _expression = expression;
        _expressionParametersExistChecker = expressionParametersExistChecker;
        _validationCode = validationCode;
    }

    public Enum Code => _validationCode;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments
    {
        get
        {
            // The message names the pipeline by its default-culture display name and lists the
            // unresolved parameter names separated by commas. These names are requested from the
            // checker again here rather than stored by Validate.
            return new StringFormatArguments(ValidationContext.Pipeline.Name.Display.DefaultCultureValue)
                .Add(_expressionParametersExistChecker.GetUnresolvedParameterNames(_expression).Join(", "));
        }
    }

    public bool? Validate()
    {
        return _expressionParametersExistChecker.AllParameterNamesResolved(_expression);
    }
}
