/*
 * This error rule checks that a long setting value is not below the minimum of the range in its
 * metadata. The message arguments are the setting's label, localized through the content culture's
 * text collection, followed by the minimum written with ToPlainString.
 */
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.DomainModel.Validation;
using Pelvazo.Text;

namespace ObmeDor.UI.DataSourceMetadata.Validation
{
    public class DataSourceLongSettingGreaterThanMinimumValueValidationRule : IValidationRule
    {
        private readonly ILongDataSourceSettingMetadata _metadata;
        private readonly long _value;
        private readonly ICultureProvider _cultureProvider;
        private readonly ITextCollectionProvider _textCollectionProvider;

        public DataSourceLongSettingGreaterThanMinimumValueValidationRule(ILongDataSourceSettingMetadata metadata, long value, ICultureProvider cultureProvider, IValidationContext validationContext, ITextCollectionProvider textCollectionProvider)
        {
            _metadata = metadata;
            _value = value;
            _cultureProvider = cultureProvider;
            _textCollectionProvider = textCollectionProvider;
            ValidationContext = validationContext;
        }

        public System.Enum Code => DataSourceMetadataValidationCode.DataSourceLongSettingLessThanMinimumValue;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(_textCollectionProvider.TextCollection(_cultureProvider.ContentCulture).Get(_metadata.LabelKey))
                .Add(_metadata.AcceptableRange.MinimumValue.Value.ToPlainString());

        /// <summary>
        /// The bound is inclusive: with a minimum of 10, a value of 10 gives true and 9 gives
        /// false, even though the class name says "greater than".
        /// </summary>
        public bool? Validate() => _value >= _metadata.AcceptableRange.MinimumValue;
    }
}
