/*
 * Defines the attribute that names a compiler feature a member requires.
 */
using System;
namespace System.Runtime.CompilerServices
{
    internal class CompilerFeatureRequiredAttribute : Attribute
    {
        public CompilerFeatureRequiredAttribute(string feature) { }
    } 
}
