/*
 * Checks whether a configured data source's package is licensed. License usage is fetched at most
 * once per rule instance, on first need. Severity, MessageArguments and Validate all read that
 * same cached usage. Validate fails on anything short of a full license, while Severity lowers
 * that failure to a warning when the package is licensed or still in its trial period.
 */
using System;
using System.Threading;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.DataSource
{
    internal class DataSourceLicensedValidationRule : IValidationRule
    {
        private readonly IConfiguredDataSource _dataSource;
        /// <summary>
        /// Shared by every member below, so the provider is not called again however many of them
        /// are read.
        /// </summary>
        private readonly Lazy<DataSourceLicenseUsage> _usage;

        public DataSourceLicensedValidationRule(
            IConfiguredDataSource dataSource,
            IDataSourceLicenseUsageProvider licenseUsageProvider,
            IValidationContext validationContext)
        {
            _dataSource = dataSource;
            // The provider call waits until a member first reads Value, then blocks the calling
            // thread on the async result with no cancellation.
            _usage = new Lazy<DataSourceLicenseUsage>(() =>
                licenseUsageProvider.GetLicenseUsage(dataSource.PackageId, CancellationToken.None)
                    .ConfigureAwait(false)
                    .GetAwaiter()
                    .GetResult());
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.DataSourceNotLicensed;
        public IValidationContext ValidationContext { get; }

        public Severity Severity
        {
            get
            {
                var usage = _usage.Value;
                return usage.IsLicensedOrInTrialPeriod
                    ? Severity.Warning
                    : Severity.Error;
            }
        }

        public IStringFormatArguments MessageArguments
        {
            get
            {
                // The arguments are the source name followed by the trial days remaining.
                return new StringFormatArguments(_dataSource.Name)
                    .Add(_usage.Value.TrialPeriodDaysRemaining);
            }
        }

        public bool? Validate()
        {
            var usage = _usage.Value;

            return usage.IsLicensed;
        }
    }
}
