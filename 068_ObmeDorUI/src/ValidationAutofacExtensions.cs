/*
 * Registers two validators for a rule set: a background view-state messaging validator as an
 * IBackgroundValidation, and a view-state messaging validator that resolves as itself.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Validation;

namespace ObmeDor.UI
{
    public static class ValidationAutofacExtensions
    {
        public static void RegisterResourceRuleSet<TRuleSet>(
            this ContainerBuilder builder)
            where TRuleSet : IRuleSet
        {
            builder.RegisterType<BackgroundViewStateMessagingValidator<TRuleSet>>()
                .As<Validation.IBackgroundValidation>();
            builder.RegisterType<ViewStateMessagingValidator<TRuleSet>>().AsSelf();
        }
    }

}
