// Stand-in for the Autofac.AttributeExtensions package (not served here), written from this code
// base's uses: the lifetime attributes that mark a class for registration in an Autofac container.
//
// Reading of the callers (see AttributeRegistrationExtensions for how the container applies it):
// - A marked class is always registered as itself: the portal resolves marked classes by their own
//   type (Global.asax: AntiForgeryCookieNameProvider, InternalCacheProvider; settings injected by
//   class) and must get the same component that serves their listed services.
// - As lists the services; when given, only those (some callers list a subset of the interfaces on
//   purpose). Without As the class is registered as every interface it implements, unless
//   AsImplementedInterfaces = false, which leaves the class as itself only (IDisposable is never
//   a service, as with Autofac's own AsImplementedInterfaces).
// - Key registers the services keyed by it, not as defaults: resolved through IIndex<TKey, TService>
//   (and IIndex<TKey, IEnumerable<TService>> where several classes share a key).
// - A class may carry several attributes (one key each); each is a registration of its own.
// - [Component] and [AutofacRegister] are the same marking under older names.
using System;

namespace Autofac.AttributeExtensions
{
    /// <summary>Marks a class for registration with a lifetime, as <see cref="As"/> or, unless turned off, as its interfaces.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public abstract class RegistrationAttribute : Attribute
    {
        protected RegistrationAttribute(Type[] @as)
        {
            As = @as ?? Type.EmptyTypes;
        }

        /// <summary>The services the class is registered as (besides itself).</summary>
        public Type[] As { get; set; }

        /// <summary>With no <see cref="As"/>, registers the class as every interface it implements too.</summary>
        public bool AsImplementedInterfaces { get; set; } = true;

        /// <summary>When set, the services are registered keyed by it.</summary>
        public object? Key { get; set; }

        /// <summary>The lifetime the class is registered with.</summary>
        public abstract ComponentLifestyle Lifestyle { get; }
    }

    /// <summary>One instance for the whole container.</summary>
    public sealed class SingleInstanceAttribute : RegistrationAttribute
    {
        public SingleInstanceAttribute(params Type[] As) : base(As)
        {
        }

        public override ComponentLifestyle Lifestyle => ComponentLifestyle.SingleInstance;
    }

    /// <summary>One instance for the whole container, registered as <typeparamref name="TService"/> (the generic form of <c>As</c>).</summary>
    public sealed class SingleInstanceAttribute<TService> : RegistrationAttribute
    {
        public SingleInstanceAttribute() : base(new[] { typeof(TService) })
        {
        }

        public override ComponentLifestyle Lifestyle => ComponentLifestyle.SingleInstance;
    }

    /// <summary>A new instance for every dependency.</summary>
    public sealed class InstancePerDependencyAttribute : RegistrationAttribute
    {
        public InstancePerDependencyAttribute(params Type[] As) : base(As)
        {
        }

        public override ComponentLifestyle Lifestyle => ComponentLifestyle.InstancePerDependency;
    }

    /// <summary>One instance per lifetime scope.</summary>
    public sealed class InstancePerLifetimeScopeAttribute : RegistrationAttribute
    {
        public InstancePerLifetimeScopeAttribute(params Type[] As) : base(As)
        {
        }

        public override ComponentLifestyle Lifestyle => ComponentLifestyle.InstancePerLifetimeScope;
    }

    /// <summary>The lifetimes a <see cref="ComponentAttribute"/> names.</summary>
    public enum ComponentLifestyle
    {
        InstancePerDependency,
        InstancePerLifetimeScope,
        SingleInstance,
    }

    /// <summary>The same marking with the lifetime as an argument (a new instance for every dependency unless named).</summary>
    public sealed class ComponentAttribute : RegistrationAttribute
    {
        public ComponentAttribute(ComponentLifestyle lifestyle = ComponentLifestyle.InstancePerDependency) : base(Type.EmptyTypes)
        {
            Lifestyle = lifestyle;
        }

        public override ComponentLifestyle Lifestyle { get; }
    }

    /// <summary>The same marking with the services as arguments; a new instance for every dependency.</summary>
    public sealed class AutofacRegisterAttribute : RegistrationAttribute
    {
        public AutofacRegisterAttribute(params Type[] As) : base(As)
        {
        }

        public override ComponentLifestyle Lifestyle => ComponentLifestyle.InstancePerDependency;
    }

    /// <summary>A field the container fills after construction when the constructor left it null.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DependencyAttribute : Attribute
    {
    }

    /// <summary>A constructor parameter that takes the resolve-time argument of this name.</summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class ArgumentForAttribute : Attribute
    {
        public ArgumentForAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>A constructor parameter that gets null when its service isn't registered.</summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class OptionalAttribute : Attribute
    {
    }
}
