using System;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using ObmeDor.Core.DomainModel.Validation;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.DataSourceMetadata.Validation
{
    /// <summary>
    /// Blocking rule for a user-name setting that must name its domain (written from its one caller,
    /// DataSourceValidationRuleFactory, for settings marked IsUserNameWithDomain, and its code
    /// UserNameNotInCorrectFormat): the value must have the DOMAIN\user form, with text on both sides of the
    /// backslash.
    /// </summary>
    public class UserNameInCorrectFormatValidationRule : IValidationRule
    {
        private readonly string _value;
        private readonly IStringDataSourceSettingMetadata _metadata;
        private readonly ICultureProvider _cultureProvider;
        private readonly ITextCollectionProvider _textCollectionProvider;

        public UserNameInCorrectFormatValidationRule(IValidationContext validationContext, string value,
            IStringDataSourceSettingMetadata metadata, ICultureProvider cultureProvider, ITextCollectionProvider textCollectionProvider)
        {
            ValidationContext = validationContext;
            _value = value;
            _metadata = metadata;
            _cultureProvider = cultureProvider;
            _textCollectionProvider = textCollectionProvider;
        }

        public Enum Code => DataSourceMetadataValidationCode.UserNameNotInCorrectFormat;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(new[] { _textCollectionProvider.TextCollection(_cultureProvider.ContentCulture).Get(_metadata.LabelKey) });

        public bool? Validate()
        {
            var separator = _value.IndexOf('\\');
            return separator > 0 && separator < _value.Length - 1;
        }
    }
}
