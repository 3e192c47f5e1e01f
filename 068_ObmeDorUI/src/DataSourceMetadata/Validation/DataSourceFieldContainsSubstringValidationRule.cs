/*
 * This error rule checks that a string setting's value contains the substring its metadata
 * requires. The message arguments are the setting's label, looked up in the text collection for
 * the content culture, followed by the required substring.
 */
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.DomainModel.Validation;
using Pelvazo.Text;

namespace ObmeDor.UI.DataSourceMetadata.Validation
{
    public class DataSourceFieldContainsSubstringValidationRule : IValidationRule
    {
        private readonly IStringDataSourceSettingMetadata _metadata;
        private readonly string _value;
        private readonly ICultureProvider _cultureProvider;
        private readonly ITextCollectionProvider _textCollectionProvider;

        public DataSourceFieldContainsSubstringValidationRule(IStringDataSourceSettingMetadata metadata, string value, ICultureProvider cultureProvider, IValidationContext validationContext, ITextCollectionProvider textCollectionProvider)
        {
            _metadata = metadata;
            _value = value;
            _cultureProvider = cultureProvider;
            _textCollectionProvider = textCollectionProvider;
            ValidationContext = validationContext;
        }

        public System.Enum Code => DataSourceMetadataValidationCode.DataSourceFieldDoesNotContainToken;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        /// <summary>
        /// The label is looked up on each read, so it follows whatever content culture is current
        /// at that moment, not at construction.
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(_textCollectionProvider.TextCollection(_cultureProvider.ContentCulture).Get(_metadata.LabelKey))
                .Add(_metadata.RequiredSubstring);

        /// <summary>
        /// The comparison is ordinal and ignores case. For example, the value "Host=ABC" passes
        /// when the required substring is "host=".
        /// </summary>
        public bool? Validate() => _value.Contains(_metadata.RequiredSubstring, System.StringComparison.OrdinalIgnoreCase);
    }
}
