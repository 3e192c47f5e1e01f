/*
 * Stands in for a resource that cannot be shown. During init it builds the error text from the
 * resource reference and LocalizedError and passes it to ErrorDisplay. It never updates or
 * populates the underlying resource. It exposes a NullResource, either read through the reference
 * or created from it, and caches that result for later reads.
 */
using System;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls;
using Pelvazo.Exceptions;
using Pelvazo.Text;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls {
  public class ErrorView : InteractiveResourceControl, IHasErrorMessage {
    public override System.Collections.Generic.IEnumerable<string> ResourceStyleSheets => System.Array.Empty<string>();

    public static string ControlPath {
      get {
        return ResourceControlPath("ErrorControls/ErrorView.ascx");
      }
    }

    private NullResource _nullResource;

    protected ErrorControl ErrorDisplay;

    protected override void OnInitSafe(EventArgs e) {
      base.OnInitSafe(e);

      var builder = new ErrorMessageBuilder();
      ErrorDisplay.ErrorText = builder.Build(ResourceReference, LocalizedError);
    }

    public override void UpdateResource() {
      // Don't update the underlying resource
    }

    internal override void PopulateControlValues() {
      
    }

    /// <summary>
    /// Lazily cached. It reuses the reference's own resource when the reference is usable and that
    /// resource is a NullResource; otherwise it builds a new NullResource.
    /// </summary>
    public override Resource ResourceInstanceGeneric {
      get {
        if (_nullResource != null)
          return _nullResource;

        _nullResource = ResourceReference.IsUsable ? ResourceReference.ResourceForRead as NullResource : null;
        if (_nullResource != null)
          return _nullResource;

        _nullResource = CreateNullResource(ResourceReference, LocalizedError);
        return _nullResource;
      }
    }

    /// <summary>
    /// Read in OnInitSafe, so it needs to be assigned before init to reach the message.
    /// </summary>
    public string LocalizedError { private get; set; }

    private static NullResource CreateNullResource(IResourceReference oldResourceReference, string errorMessage) {
      return new NullResource {
        Name = oldResourceReference.Name,
        Description = new LocalizableString(errorMessage),
        OriginalResourceFolderPath = oldResourceReference.IsUsable ? oldResourceReference.FolderPath : string.Empty,
        OriginalResourceId = oldResourceReference.Id
      };
    }
  }
}
