/*
 * Exception type that adds no message or data beyond the base Exception.
 */
using System;

namespace GarmeFen.Core.Security
{
    public class OrganizationNotFoundException : Exception {}
}
