/*
 * An Autofac registration source that lets any Maybe<X> be resolved. A request for Maybe<X> is
 * answered with a delegate registration that tries to resolve X and wraps the outcome, and every
 * other service is ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Autofac.Builder;
using Autofac.Core;
using Pelvazo.Collections;

namespace Pelvazo.Autofac
{
    public class MaybeRegistrationSource : IRegistrationSource
    {
        public IEnumerable<IComponentRegistration> RegistrationsFor(Service service, Func<Service, IEnumerable<IComponentRegistration>> registrationAccessor)
        {
            var typedService = service as TypedService;
            // Only typed services whose type is a constructed Maybe<> match; keyed services and
            // other types get no registrations.
            if (typedService != null && typedService.ServiceType.IsGenericType && typedService.ServiceType.GetGenericTypeDefinition() == typeof(Maybe<>))
            {
                var innerT = typedService.ServiceType.GenericTypeArguments[0];
                var delegateRegistrion =
                    RegistrationBuilder
                        .ForDelegate(typedService.ServiceType, (context, parameters) => { object obj; return MaybeCtor(innerT, context.TryResolve(innerT, out obj) ? obj : null); })
                        .As(typedService.ServiceType);

                return new[] { RegistrationBuilder.CreateRegistration(delegateRegistrion) };
            }

            return Enumerable.Empty<IComponentRegistration>();
        }

        private static object MaybeCtor(Type t, object obj)
        {
            // Maybe<> is built by reflection through its (T, bool) constructor, with the flag set
            // to obj != null.
            return
                typeof(Maybe<>)
                    .MakeGenericType(t)
                    .GetConstructor(new[] { t, typeof(bool) })
                    .Invoke(new[] { obj, obj != null });
        }

        /// <summary>
        /// False because Maybe&lt;X&gt; is built from resolving X rather than by adapting each
        /// registration of X.
        /// </summary>
        public bool IsAdapterForIndividualComponents { get { return false; } }
    }
}
