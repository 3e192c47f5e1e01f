/*
 * Edits and reports on a solution resource: it runs a validated content update, manages the
 * solution's uploaded icon, lists registered data source types, and returns the solution view
 * model and whether the development folder exists. Icon upload, deletion and reading all go
 * through the same UploadedIcon property on the injected solution.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using GarmeFen.Core.Resources.Blobs;
using ObmeDor.UI.Controllers.Helper.Solution.SolutionUpdating;
using ObmeDor.UI.Models;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers;

[ResourceController]
public class SolutionController : Controller
{
    private readonly SolutionResource solution;
    private readonly IValidatingSolutionContentUpdater validatingSolutionContentUpdater;
    private readonly IDataSourceTypeDescriptorProvider dataSourceDescriptorProvider;
    private readonly IBlobFactory blobFactory;

    public SolutionController(SolutionResource solution,
        IValidatingSolutionContentUpdater validatingSolutionContentUpdater, IDataSourceTypeDescriptorProvider dataSourceDescriptorProvider, IBlobFactory blobFactory)
    {
        this.solution = solution;
        this.validatingSolutionContentUpdater = validatingSolutionContentUpdater;
        this.dataSourceDescriptorProvider = dataSourceDescriptorProvider;
        this.blobFactory = blobFactory;
    }

    public async Task<JsonNetResult<UpdateSolutionResult>> UpdateSolution()
    {
        // With CancellationToken.None, the update is never cancelled through this token.
        var result = await validatingSolutionContentUpdater.UpdateSolution(CancellationToken.None);
        return JsonNetResult.Create<UpdateSolutionResult>(result);
    }

    public void UploadIcon(HttpPostedFileBase file)
    {
        var blob = blobFactory.CreateBlob(file);
        // Only the blob's bytes and MIME type are kept; a new upload replaces any previous icon.
        solution.UploadedIcon = new GarmeFen.Core.Resources.Icon(blob.BinaryData, blob.MimeType);
    }

    public void DeleteIcon()
    {
        // Setting null removes the icon, after which UploadedIcon has nothing to serve.
        solution.UploadedIcon = null;
    }

    [NoCache]
    [Lock(LockType.Read)]
    [HttpGet]
    public FileContentResult UploadedIcon()
    {
        // UploadedIcon is read without a null check, so an icon must be present; after DeleteIcon
        // this call throws.
        return File(solution.UploadedIcon.ByteData(), solution.UploadedIcon.MimeType);
    }

    public async Task<JsonNetResult<IEnumerable<DataSourceTypeDescriptor>>> GetRegisteredDataSourceTypes()
    {
        var dataSourceTypes = await dataSourceDescriptorProvider.GetDataSourceTypeDescriptorsWithDefaultArchitecture(CancellationToken.None);
        return JsonNetResult.Create<IEnumerable<DataSourceTypeDescriptor>>(dataSourceTypes);
    }

    // this is not a GET to enable passing the resourcename in the body
    // it is NOT a POST due to HTML5Builder having transformations for POST
    [Lock(LockType.Read)]
    public JsonNetResult<SolutionViewModel> Load()
    {
        return JsonNetResult.Create<SolutionViewModel>(new SolutionViewModel(solution));
    }

    [Lock(LockType.Read)]
    public JsonNetResult<bool> DevelopmentFolderExists()
    {
        // Reports only whether the referenced development folder resource exists, not anything
        // about its contents.
        return JsonNetResult.Create<bool>(solution.DevelopmentFolderResourceReference.ResourceExists);
    }
}
