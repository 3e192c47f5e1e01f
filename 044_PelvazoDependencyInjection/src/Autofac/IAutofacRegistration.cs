/*
 * Exposes the wrapped Autofac registration builder; the out type parameters let RegisterDecorated
 * cast registrations to an object-limited view.
 */
namespace Pelvazo.DependencyInjection.Autofac
{
    using global::Autofac.Builder;

    internal interface IAutofacRegistration<out TLimit, out TActivatorData, out TRegistrationStyle> : IRegistration
    {
        IRegistrationBuilder<TLimit, TActivatorData, TRegistrationStyle> RegistrationBuilder { get; }
    }
}
