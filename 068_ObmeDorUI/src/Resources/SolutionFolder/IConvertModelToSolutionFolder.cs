/*
 * Converts a given resource and returns nothing to the caller.
 */
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.SolutionFolder
{
    public interface IConvertModelToSolutionFolder
    {
        void Convert(Resource resource);
    }
}
