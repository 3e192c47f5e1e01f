/*
 * Rejects organization names containing a backslash or forward slash.
 */
using System;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(IOrganizationNameValidator) })]
    public class OrganizationNameValidator : IOrganizationNameValidator
    {
        private static readonly char[] InvalidResourceNameCharacters =
        {
            '\\',
            '/'
        };

        // Empty names pass; a null name throws NullReferenceException.
        public bool IsValid(string name)
        {
            return name.IndexOfAny(InvalidResourceNameCharacters) == -1;
        }
    }
}
