/*
 * This error rule checks that a long setting value does not exceed the maximum of the range in its
 * metadata. The message arguments are the setting's label, localized through the content culture's
 * text collection, followed by the maximum written with ToPlainString.
 */
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.DomainModel.Validation;
using Pelvazo.Text;

namespace ObmeDor.UI.DataSourceMetadata.Validation
{
    public class DataSourceLongSettingLessThanMaximumValueValidationRule : IValidationRule
    {
        private readonly ILongDataSourceSettingMetadata _metadata;
        private readonly long _value;
        private readonly ICultureProvider _cultureProvider;
        private readonly ITextCollectionProvider _textCollectionProvider;

        public DataSourceLongSettingLessThanMaximumValueValidationRule(ILongDataSourceSettingMetadata metadata, long value, ICultureProvider cultureProvider, IValidationContext validationContext, ITextCollectionProvider textCollectionProvider)
        {
            _metadata = metadata;
            _value = value;
            _cultureProvider = cultureProvider;
            _textCollectionProvider = textCollectionProvider;
            ValidationContext = validationContext;
        }

        public System.Enum Code => DataSourceMetadataValidationCode.DataSourceLongSettingGreaterThanMaximumValue;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(_textCollectionProvider.TextCollection(_cultureProvider.ContentCulture).Get(_metadata.LabelKey))
                .Add(_metadata.AcceptableRange.MaximumValue.Value.ToPlainString());

        /// <summary>
        /// The bound is inclusive: with a maximum of 100, a value of 100 gives true and 101 gives
        /// false, even though the class name says "less than".
        /// </summary>
        public bool? Validate() => _value <= _metadata.AcceptableRange.MaximumValue;
    }
}
