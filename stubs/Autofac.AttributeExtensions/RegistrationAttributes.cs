// Stand-in for the Autofac.AttributeExtensions package (not served here), written from this code
// base's uses: the lifetime attributes that mark a class for registration in an Autofac container.
using System;

namespace Autofac.AttributeExtensions
{
    /// <summary>Marks a class for registration with a lifetime, as <see cref="As"/> and, unless turned off, as its interfaces.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public abstract class RegistrationAttribute : Attribute
    {
        protected RegistrationAttribute(Type[] @as)
        {
            As = @as ?? Type.EmptyTypes;
        }

        /// <summary>The services the class is registered as.</summary>
        public Type[] As { get; set; }

        /// <summary>Registers the class as every interface it implements too.</summary>
        public bool AsImplementedInterfaces { get; set; } = true;

        /// <summary>When set, the services are registered keyed by it.</summary>
        public object? Key { get; set; }
    }

    /// <summary>One instance for the whole container.</summary>
    public sealed class SingleInstanceAttribute : RegistrationAttribute
    {
        public SingleInstanceAttribute(params Type[] As) : base(As)
        {
        }
    }

    /// <summary>A new instance for every dependency.</summary>
    public sealed class InstancePerDependencyAttribute : RegistrationAttribute
    {
        public InstancePerDependencyAttribute(params Type[] As) : base(As)
        {
        }
    }

    /// <summary>One instance per lifetime scope.</summary>
    public sealed class InstancePerLifetimeScopeAttribute : RegistrationAttribute
    {
        public InstancePerLifetimeScopeAttribute(params Type[] As) : base(As)
        {
        }
    }
}
