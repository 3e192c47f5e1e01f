/*
 * Creates a merge from a resource and returns a nullable Guid.
 */
using System;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.SolutionFolder
{
    public interface ICreateMergeResource
    {
        Guid? Create(Resource resource);
    }
}
