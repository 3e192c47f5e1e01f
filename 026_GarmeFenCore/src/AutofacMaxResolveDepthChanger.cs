using System;
using System.Linq;
using System.Reflection;

namespace GarmeFen.Core
{
    /// <summary>
    /// Raises Autofac's internal resolve-depth limit through reflection. The code depends on
    /// Autofac's private type and field names, so an Autofac upgrade that renames them makes this
    /// throw.
    /// </summary>
    public static class AutofacMaxResolveDepthChanger
    {
        // Everything's defined in Autofac, and the changer just uses reflection to change the limit since they've made it
        // an internal members.  This is the limit of how deep autofac will traverse when figuring out what parameters to 
        // pass to the constructor, so if you conditionally check different objects against ResolveUtil.DeterminingParameters 
        // rather than ResolveUtil.ConstructingObject you need to be aware of how deep an object graph could be.

        private const int ResolveDepthLimit = 100;
        private const string TypeName       = "CircularDependencyDetector";
        private const string FieldName      = "MaxResolveDepth";

        /// <summary>
        /// We have lots of circular dependencies, so we're just using the Autofac limit detection as a back up to indicate on us getting
        /// way too deep.  This function increases that depth to the integer value specified in ResolveDepthLimit, and returns the number
        /// you're left with after the change.  It is really not the best solution for what we want to do, but right now protects against us
        /// changing things really badly.  You should not usually need to use this.
        /// </summary>
        public static int IncreaseAutofacMaxResolveDepth()
        {
            // SingleOrDefault throws if the Autofac assembly defines more than one type with this
            // name.
            var circularDependencyDetectorType = typeof(Autofac.ContainerBuilder).Assembly.DefinedTypes.SingleOrDefault(t => t.Name == TypeName);
            if (circularDependencyDetectorType == null)
            {
                throw new InvalidOperationException("Couldn't find Autofac's CircularDependencyDetector type");
            }

            // The field is looked up as private static, so an instance or public field would not
            // be found.
            var maxResolveDepthFieldInfo = circularDependencyDetectorType.GetField(FieldName, BindingFlags.Static | BindingFlags.NonPublic);
            if (maxResolveDepthFieldInfo == null)
            {
                throw new InvalidOperationException("Couldn't find Autofac's CircularDependencyDetector.MaxResolveDepth field");
            }

            // Writes the value to the static field, which changes the limit for every container in
            // the process. The value is read back and returned so the caller can confirm what took
            // effect.
            maxResolveDepthFieldInfo.SetValue(null, ResolveDepthLimit);
            return (int)maxResolveDepthFieldInfo.GetValue(null);
        }
    }
}
