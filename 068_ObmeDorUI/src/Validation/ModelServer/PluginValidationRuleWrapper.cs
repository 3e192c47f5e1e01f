namespace ObmeDor.UI.Validation.ModelServer
{
    using System;
    using System.Linq;
    using Core.DomainModel.Validation;

    /// <summary>
    /// A rule a server plug-in supplies (code, severity, message arguments, check) reported
    /// against the rule set's validation context.
    /// </summary>
    internal class PluginValidationRuleWrapper : IValidationRule
    {
        private readonly IPluginValidationRule _rule;

        public PluginValidationRuleWrapper(IPluginValidationRule rule, IValidationContext validationContext)
        {
            _rule = rule;
            ValidationContext = validationContext;
        }

        public Enum Code => _rule.Code;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => _rule.Severity;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_rule.MessageArguments.ToArray());

        public bool? Validate() => _rule.DoValidate();
    }
}
