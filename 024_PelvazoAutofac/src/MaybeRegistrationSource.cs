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
        /// <summary>
        /// Supplies Maybe&lt;T&gt; for any T on demand, so no Maybe registration is needed per
        /// type.
        /// </summary>
        public IEnumerable<IComponentRegistration> RegistrationsFor(Service service, Func<Service, IEnumerable<IComponentRegistration>> registrationAccessor)
        {
            var s = service as TypedService;
            if (s != null && s.ServiceType.IsGenericType && s.ServiceType.GetGenericTypeDefinition() == typeof(Maybe<>))
            {
                var innerT = s.ServiceType.GenericTypeArguments[0];
                var delegateRegistrion =
                    RegistrationBuilder
                        .ForDelegate(s.ServiceType, (context, parameters) => { object obj; return MaybeCtor(innerT, context.TryResolve(innerT, out obj) ? obj : null); })
                        .As(s.ServiceType);

                return new[] { RegistrationBuilder.CreateRegistration(delegateRegistrion) };
            }

            return Enumerable.Empty<IComponentRegistration>();
        }

        private static object MaybeCtor(Type t, object obj)
        {
            // Requires a Maybe<T> constructor taking (T, bool); the flag is true only when a value
            // was resolved.
            return
                typeof(Maybe<>)
                    .MakeGenericType(t)
                    .GetConstructor(new[] { t, typeof(bool) })
                    .Invoke(new[] { obj, obj != null });
        }

        public bool IsAdapterForIndividualComponents { get { return false; } }
    }
}
