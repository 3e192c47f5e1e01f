/*
 * Describes an installed solution for the TypeScript client: an id, its default-culture name, and
 * whether its content carries analytics.
 */
using ObmeDor.UI.Content.Installed;
namespace ObmeDor.UI.Models;

using System;
using GalveDor.Core.ContentModels.V2;
using Pelvazo.Attributes;
using GarmeFen.Core.Contents;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Content.Installed;

[UsedInTypeScript]
public class SolutionDefinitionViewModel
{
    private readonly InstalledSolutionContent solutionContent;

    public SolutionDefinitionViewModel(InstalledSolutionContent solutionContent)
    {
        this.solutionContent = solutionContent;
    }

    /// <summary>
    /// Uses the version metadata id when installed metadata is present, and falls back to the
    /// content's own id when the metadata is null.
    /// </summary>
    public Guid Id => solutionContent.InstalledContentMetadata?.VersionMetadata.Id ?? solutionContent.Id;

    public string Name => solutionContent.ContentData.Name.DefaultCultureValue;

    public bool HasAnalytics => solutionContent.ContentData.AnalyticsContent != null;
}
