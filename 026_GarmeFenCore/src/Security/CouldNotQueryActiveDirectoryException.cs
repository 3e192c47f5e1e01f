using System;

namespace GarmeFen.Core.Security;
/// <summary>
/// Thrown when a query to active directory fails
/// </summary>
public class CouldNotQueryActiveDirectoryException : Exception {}
