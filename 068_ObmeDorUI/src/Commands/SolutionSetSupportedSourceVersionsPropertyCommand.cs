/*
 * Replaces the solution resource's supported source versions with the versions sent in the
 * command, and Revert does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Web.Core.Commands;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Commands;

public class SolutionSetSupportedSourceVersionsPropertyCommand : ICommand
{
    private readonly SolutionResource _solutionResource;

    public SolutionSetSupportedSourceVersionsPropertyCommand(
        SolutionResource solutionResource)
    {
        _solutionResource = solutionResource;
    }

    public IEnumerable<string> SupportedSourceVersions { get; set; }
    public void Execute()
    {
        // ToArray copies the sequence, so later changes to the input do not reach the resource. A
        // null value throws ArgumentNullException.
        _solutionResource.SupportedSourceVersions = SupportedSourceVersions.ToArray();
    }

    public void Revert()
    {
    }
}
