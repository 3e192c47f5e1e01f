using System;

namespace GarmeFen.Core.Resources.SerializationModels
{
    public static class SerializationModelExtensions
    {
        /// <summary>
        /// If you are changing the properties of an object, and always want to return null in cases
        /// where the object is identical, simply wrap the modification function with this method.
        /// 
        /// Example:
        /// Domain.Model x = ...;
        /// SerializationModel model = x.ToSerializationModel().NullIfUnchanged(m => m with { Id = m.Id + 1 });
        /// </summary>
        /// <param name="modify">
        /// Function which applies the modification.
        /// </param>
        /// <typeparam name="T">
        /// Type being modified.
        /// </typeparam>
        /// <returns>
        /// T if the object has been modified, or NULL if this modification does not change the object.
        /// </returns>
        public static T NullIfUnchanged<T>(this T obj, Func<T, T> modify)
            where T : class, IEquatable<T>
        {
            // The modification must return a new instance; if it changes obj in place and returns
            // the same object, the comparison sees equal values and the result is always null.
            return modify(obj).NullIfEqual(obj);
        }

        /// <summary>
        /// Returns null if the obj is equal to compare.
        /// </summary>
        /// <param name="obj">
        /// The object to compare to the comparison value
        /// </param>
        /// <param name="compare">
        /// The value to use in the comparison
        /// </param>
        /// <typeparam name="T">
        /// Object type
        /// </typeparam>
        /// <returns>Returns null if the values are the same</returns>
        public static T? NullIfEqual<T>(this T obj, T compare)
            where T : class, IEquatable<T>
        {
            // The static object.Equals returns true when both are null or are the same reference,
            // and otherwise calls the virtual Equals(object). An unchanged null input therefore
            // yields null.
            return Equals(obj, compare) ? null : obj;
        }
    }
}
