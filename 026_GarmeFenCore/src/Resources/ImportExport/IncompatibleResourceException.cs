/*
 * Parameterless exception that adds no message, fields or data to Exception.
 */
namespace GarmeFen.Core.Resources.ImportExport
{
    using System;

    public class IncompatibleResourceException : Exception
    {
        public IncompatibleResourceException()
        {
        }
    }
}
