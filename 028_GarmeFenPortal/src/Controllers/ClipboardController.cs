/*
 * Records a set of resource ids on the user clipboard as either a copy or a cut, removing
 * duplicate ids first. PasteResultViewModel describes the result of a paste: the insertion
 * outcome, conflicting and excluded paths, whether replacing is allowed, and a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core.Api;
using Pelvazo.Collections;

using static GarmeFen.Core.Security.OrganizationPermissionAction;
using System.Security.Principal;

namespace GarmeFen.Portal.Controllers
{
  [TypeScriptService]
  public class ClipboardController : Controller
  {
    private readonly IUserClipboard _clipboard;
    private readonly ISecurityService _securityService;
    private readonly IUserResourceService _resourceService;

    public ClipboardController(
      [NotNull] IUserClipboard clipboard,
      [NotNull] ISecurityService securityService,
      [NotNull] IUserResourceService resourceService)
    {
      // Each dependency is checked when the controller is built, so a missing registration fails
      // at construction rather than inside an action.
      _clipboard = clipboard ?? throw new ArgumentNullException(nameof(clipboard));
      _securityService = securityService ?? throw new ArgumentNullException(nameof(securityService));
      _resourceService = resourceService ?? throw new ArgumentNullException(nameof(resourceService));
    }


    /// <summary>
    /// Distinct drops repeated ids, so [a, a, b] reaches the clipboard as [a, b]; a null array
    /// makes Distinct throw ArgumentNullException.
    /// </summary>
    [HttpPost]
    public void Copy(Guid[] resourceIds) => 
      _clipboard.Copy(resourceIds.Distinct().ToList());

    [HttpPost]
    public void Cut(Guid[] resourceIds) => 
      _clipboard.Cut(resourceIds.Distinct().ToList());

  }

  [UsedInTypeScript]
  public class PasteResultViewModel
  {
    public InsertionResult InsertionResult { get; set; }
    /// <summary>
    /// Both path lists start empty, so a result with no conflicts or exclusions serializes as empty
    /// lists, not null.
    /// </summary>
    public List<string> ConflictingResourcePaths { get; set; } = [];
    public List<string> ExcludedResourcePaths { get; set; } = [];
    public bool CanReplace { get; set; }
    public string Message { get; set; }
  }
}
