using Autofac.AttributeExtensions;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UICommon.Commands;

/// <summary>
/// Sets the property through the property binder inside the validation runner, so the model is
/// validated again after the change.
/// </summary>
[InstancePerDependency(As = new[] { typeof(IAsyncValidateAndSetPropertyCommand) })]
public class AsyncValidateAndSetPropertyCommand : IAsyncValidateAndSetPropertyCommand
{
    private readonly IValidationRunner validationRunner;
    private readonly IPelvazoPropertyBinder propertyBinder;

    public AsyncValidateAndSetPropertyCommand(IValidationRunner validationRunner, IPelvazoPropertyBinder propertyBinder)
    {
        this.validationRunner = validationRunner;
        this.propertyBinder = propertyBinder;
    }

    public Task Execute<T>(Func<Task<T>> createTarget, string propertyName, string propertyValue) =>
        validationRunner.RunAndValidateAsync(async () =>
        {
            var target = await createTarget().ConfigureAwait(false);
            propertyBinder.UpdateProperty(target!, propertyName, propertyValue);
        });
}
