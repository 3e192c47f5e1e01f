/*
 * Produces the labeled options for a setting and reports the outcome as one of three result types.
 * GetOptions dispatches on the option kind. Static options are fetched directly with no catch.
 * Dynamic options are first checked against a rule set from the validator factory and fetched only
 * when no Error-severity result is found. Company options are fetched with any exception caught.
 * All fetching goes through the injected unsafe provider, and caught failures become a
 * LabeledOptionsErrorResult carrying the exception message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Serilog;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Options;
using ObmeDor.UI.DataSourceMetadata.Validation;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UI.DataSourceMetadata
{
    public class LabeledOptionProvider : ILabeledOptionProvider
    {
        readonly IUnsafeLabeledOptionProvider unsafeLabeledOptionProvider;
        readonly IDataSourceSettingDynamicOptionsValidatorFactory dynamicOptionsValidatorFactory;
        readonly IValidator validator;
        readonly ILogger logger;

        public LabeledOptionProvider(IUnsafeLabeledOptionProvider unsafeLabeledOptionProvider, IDataSourceSettingDynamicOptionsValidatorFactory dynamicOptionsValidatorFactory, IValidator validator, ILogger logger)
        {
            this.unsafeLabeledOptionProvider = unsafeLabeledOptionProvider;
            this.dynamicOptionsValidatorFactory = dynamicOptionsValidatorFactory;
            this.validator = validator;
            this.logger = logger;
        }

        /// <summary>
        /// Dynamic options always run with CancellationToken.None, so the caller cannot cancel
        /// their validation.
        /// </summary>
        public ILabeledOptionsResult GetOptions<TOption>(ISettingOptions<TOption> options, IConfiguredDataSource dataSource) => 
            options.Match(
                staticOptions => GetStaticOptions(staticOptions, dataSource),
                dynamicOptions => GetDynamicOptions(dynamicOptions, dataSource, CancellationToken.None),
                companyOptions => GetCompanyOptions(companyOptions, dataSource));

        /// <summary>
        /// Exceptions from the unsafe provider for static options propagate to the caller
        /// unchanged.
        /// </summary>
        ILabeledOptionsResult GetStaticOptions<TOption>(StaticOptions<TOption> staticOptions, IConfiguredDataSource dataSource) => 
            new LabeledOptionsResult(UnsafeGetOptions(staticOptions, dataSource));

        ILabeledOptionsResult GetDynamicOptions<TOption>(DynamicOptions<TOption> dynamicOptions, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            var validationErrors = DynamicsOptionsValidationErrors(dynamicOptions, dataSource, cancellationToken);
            
            // Any Error-severity result short-circuits to LabeledOptionsValidationErrorResult,
            // which has no message. The unsafe provider is then not called at all.
            if (validationErrors.Any())
                return new LabeledOptionsValidationErrorResult();

            try
            {
                return new LabeledOptionsResult(UnsafeGetOptions(dynamicOptions, dataSource));
            }
            catch (DataSourceException e)
            {
                logger.Debug(e, "Failed to generate DynamicOptions with key {OptionsKey}", dynamicOptions.Key);
                return new LabeledOptionsErrorResult(e.Message);
            }
            catch (Exception e)
            {
                logger.Warning(e, "Failed to generate DynamicOptions with key {OptionsKey}", dynamicOptions.Key);
                return new LabeledOptionsErrorResult(e.Message);
            }
        }

        ILabeledOptionsResult GetCompanyOptions<TOption>(CompanyOptions<TOption> companyOptions, IConfiguredDataSource dataSource)
        {
            try
            {
                return new LabeledOptionsResult(UnsafeGetOptions(companyOptions, dataSource));
            }
            catch(Exception e)
            {
                logger.Warning(e, "Failed to retrieve companies");
                return new LabeledOptionsErrorResult(e.Message);
            }
        }

        /// <summary>
        /// ToList forces the whole enumeration here, so errors raised while enumerating happen
        /// inside the callers' try blocks instead of later, when the result is read.
        /// </summary>
        List<LabeledOption> UnsafeGetOptions<TOption>(ISettingOptions<TOption> dynamicOptions, IConfiguredDataSource dataSource) => 
            unsafeLabeledOptionProvider.GetOptions(dynamicOptions, dataSource)
                .ToList();

        ParallelQuery<IValidationResult> DynamicsOptionsValidationErrors(IDynamicOptions dynamicOptions, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            var validationRules = dynamicOptionsValidatorFactory.CreateDynamicOptionsRuleSet(dynamicOptions.Key, dataSource);
            // Only results at Error severity are considered; lower severities never block
            // fetching.
            return validator.ValidateSeverity(validationRules, Severity.Error, cancellationToken).Errors();
        }
    }
}
