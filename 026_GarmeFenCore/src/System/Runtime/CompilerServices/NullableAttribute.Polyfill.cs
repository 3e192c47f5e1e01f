/*
 * Defines an internal attribute that allows one use per target and is not inherited, and that
 * holds an array of byte flags built from a single byte or taken from a supplied array.
 */
using System;

namespace System.Runtime.CompilerServices {
    [AttributeUsage (
        AttributeTargets.Class |
        AttributeTargets.Property |
        AttributeTargets.Event |
        AttributeTargets.Parameter |
        AttributeTargets.ReturnValue |
        AttributeTargets.Field |
        AttributeTargets.GenericParameter,
        AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte a) {
            this.NullableFlags = new byte[] {a};
        }

        /// <summary>
        /// Keeps the caller's array reference without copying it, so a null argument stays null.
        /// </summary>
        public NullableAttribute(byte[] a) {
            this.NullableFlags = a;
        }
    }
}
