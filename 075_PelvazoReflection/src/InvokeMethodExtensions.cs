using System.Reflection;

namespace Pelvazo.Reflection
{
    public static class InvokeMethodExtensions
    {
        /// <summary>
        /// Calls the named instance method (public or not) of the object's own type with the given arguments and
        /// gives its result as <typeparamref name="T"/>.
        /// </summary>
        public static T InvokeMethod<T>(this object target, string methodName, params object[] arguments) =>
            (T)target.GetType().InvokeMember(methodName,
                                             BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                                             null, target, arguments);
    }
}
