/*
 * This error rule rejects a file setting whose value looks like a local file path, unless the data
 * source uses a data gateway. The message shows the setting's value.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Source;
using Pelvazo.Text;

namespace ObmeDor.UI.DataSourceMetadata.Validation
{
    public class IsNotLocalFileValidationRule : IValidationRule
    {
        private readonly Maybe<DataGatewayId> _dataSourceDataGatewayId;
        private readonly IDataSourceFileSetting _setting;

        public IsNotLocalFileValidationRule(
            Maybe<DataGatewayId> dataSourceDataGatewayId,
            IDataSourceFileSetting setting,
            IValidationContext validationContext
        )
        {
            _dataSourceDataGatewayId = dataSourceDataGatewayId;
            _setting = setting;
            ValidationContext = validationContext;
        }

        public System.Enum Code => DataSourceMetadataValidationCode.DataSourceFileIsAccessible;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_setting.Value);

        public bool? Validate()
        {
            // A blank value returns null, meaning the rule does not apply. Otherwise, having a
            // gateway makes the value valid; without one, the value must not be a file path.
            var isValid = _setting.Value.IsNotEmptyOrWhiteSpace() ? GatewayBeingUsed || !IsFilePath : (bool?)null;
            return isValid;
        }

        /// <summary>
        /// This is true when the Maybe holds a gateway id.
        /// </summary>
        private bool GatewayBeingUsed => _dataSourceDataGatewayId.Any();

        private bool IsFilePath
        {
            get
            {
                var isUriCreationSuccessful = Uri.TryCreate(_setting.Value, UriKind.Absolute, out var uriResult);
                return (!isUriCreationSuccessful) || uriResult.IsFile;
            }
        }
    }
}
