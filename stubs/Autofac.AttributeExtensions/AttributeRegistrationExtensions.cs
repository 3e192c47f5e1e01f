// Stand-in for the Autofac.AttributeExtensions package (not served here), written from this code
// base's uses: registers the classes marked with the registration attributes on Autofac 4.9.4.
//
// Reading of the callers for members (the container applies these to every component it builds,
// not only to marked classes, since unmarked classes carry them too):
// - [Optional] constructor parameter: resolved if its service is registered, else null
//   ("null when no ICollationFormatter is registered in the container").
// - [Dependency] field: filled from the container after construction when the constructor left it
//   null (the callers also set the field from their constructor).
// - [ArgumentFor("name")] constructor parameter: takes the argument passed at resolve time under
//   that name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac.Builder;
using Autofac.Core;
using Autofac.Core.Activators.Reflection;

namespace Autofac.AttributeExtensions
{
    public static class AttributeRegistrationExtensions
    {
        private const string MemberRulesKey = "Autofac.AttributeExtensions.MemberRules";

        /// <summary>Registers every class of the assemblies that carries a registration attribute, once per attribute.</summary>
        public static void RegisterAttributedClasses(this ContainerBuilder builder, params Assembly[] assemblies)
        {
            foreach (var type in assemblies.Distinct().SelectMany(LoadableTypes).Where(t => t.IsClass && !t.IsAbstract))
            {
                foreach (var attribute in type.GetCustomAttributes<RegistrationAttribute>(false))
                {
                    Register(builder, type, attribute);
                }
            }

            if (!builder.Properties.ContainsKey(MemberRulesKey))
            {
                builder.Properties[MemberRulesKey] = true;
                builder.RegisterModule(new MemberRulesModule());
            }
        }

        private static void Register(ContainerBuilder builder, Type type, RegistrationAttribute attribute)
        {
            var registration = builder.RegisterType(type).AsSelf();
            var services = attribute.As.Length > 0 ? attribute.As
                : attribute.AsImplementedInterfaces ? type.GetInterfaces().Where(i => i != typeof(IDisposable)).ToArray()
                : Type.EmptyTypes;

            registration = attribute.Key == null
                ? registration.As(services)
                : services.Aggregate(registration, (r, service) => r.Keyed(attribute.Key, service));

            switch (attribute.Lifestyle)
            {
                case ComponentLifestyle.SingleInstance:
                    registration.SingleInstance();
                    break;
                case ComponentLifestyle.InstancePerLifetimeScope:
                    registration.InstancePerLifetimeScope();
                    break;
                default:
                    registration.InstancePerDependency();
                    break;
            }
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        /// <summary>Applies [Optional], [ArgumentFor] and [Dependency] to each reflection-built component.</summary>
        private class MemberRulesModule : Module
        {
            protected override void AttachToComponentRegistration(IComponentRegistry componentRegistry, IComponentRegistration registration)
            {
                if (!(registration.Activator is ReflectionActivator activator))
                {
                    return;
                }

                var type = activator.LimitType;
                var parameters = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .SelectMany(c => c.GetParameters())
                    .ToArray();

                if (parameters.Any(p => p.IsDefined(typeof(OptionalAttribute), false)))
                {
                    var optional = new ResolvedParameter(
                        (p, c) => p.IsDefined(typeof(OptionalAttribute), false),
                        (p, c) => c.ResolveOptional(p.ParameterType));
                    registration.Preparing += (s, e) => e.Parameters = e.Parameters.Concat(new[] { optional }).ToArray();
                }

                if (parameters.Any(p => p.IsDefined(typeof(ArgumentForAttribute), false)))
                {
                    registration.Preparing += (s, e) => e.Parameters = e.Parameters.Concat(ArgumentsFor(e.Parameters)).ToArray();
                }

                var fields = FieldsOf(type).Where(f => f.IsDefined(typeof(DependencyAttribute), false)).ToArray();
                if (fields.Length > 0)
                {
                    registration.Activating += (s, e) =>
                    {
                        foreach (var field in fields.Where(f => f.GetValue(e.Instance) == null))
                        {
                            field.SetValue(e.Instance, e.Context.Resolve(field.FieldType));
                        }
                    };
                }
            }

            private static IEnumerable<Parameter> ArgumentsFor(IEnumerable<Parameter> given)
            {
                return given.OfType<NamedParameter>()
                    .Select(n => new ResolvedParameter(
                        (p, c) => p.GetCustomAttribute<ArgumentForAttribute>(false)?.Name == n.Name,
                        (p, c) => n.Value))
                    .ToArray();
            }

            private static IEnumerable<FieldInfo> FieldsOf(Type type)
            {
                for (var t = type; t != null; t = t.BaseType)
                {
                    foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        yield return field;
                    }
                }
            }
        }
    }
}
