/*
 * Marks a class, at most once and not inherited by subclasses, as persisting changes.
 */
using System;

namespace ObmeDor.UI.Commands 
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class PersistsChangesAttribute : Attribute
    {
    }
}
