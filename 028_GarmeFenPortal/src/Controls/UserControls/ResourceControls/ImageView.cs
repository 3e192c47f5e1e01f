/*
 * Displays an ImageBlob resource and, in design mode, uploads its image. OnInitSafe falls back to
 * interaction mode and resolves the URL helper and MIME detector through the state pocket key.
 * OnLoadSafe binds the option provider, stores the mode, and wires a click on the image to the
 * upload control. Each completed upload is checked against the resource's type mappings and its
 * actual content before its data is copied in. PopulateControlValues then shows the stored
 * content, or a 32px placeholder when there is none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.ImageBlobs;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Compatibility;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.Blobs;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
	public class ImageView : InteractiveResourceControl<ImageBlob>
	{
		public static IEnumerable<string> StyleSheets
		{
			get
			{
				return [];
			}
		}
		
		public override IEnumerable<string> ResourceStyleSheets
		{
			get
			{
				return StyleSheets;
			}
		}
		
		protected void OnFileUploadComplete(object sender, UploadEventArgs e)
		{
			// The extension comes from the uploaded blob's original file name.
			FileExtension extension = new(Path.GetExtension(e.Blob.OriginalFileName));
			// A rejected upload shows an error and leaves the resource unchanged.
			if (IsNotSupportedFileType(e.Blob, extension))
			{
				DisplayErrorMessage(string.Format(CoreResourceText.Error_UnsupportedFileUpload, extension), string.Empty);
				return;
			}
			
			ResourceInstance.BinaryData = e.Blob.BinaryData;
			ResourceInstance.MimeType = e.Blob.MimeType;
			// The resource is renamed only if its name is still the default or still matches the
			// previous file name, so a name the user typed is kept. For example, a resource named
			// after an earlier "a.png" becomes "b.png". This check must run before
			// OriginalFileName is overwritten below.
			if (ResourceInstance.Name.Value == CoreResourceText.NewResourceName || ResourceInstance.Name.DefaultCultureValue == ResourceInstance.OriginalFileName)
			{
				ResourceInstance.Name.SetDefaultCultureValue(e.Blob.OriginalFileName);
			}
			
			ResourceInstance.OriginalFileName = e.Blob.OriginalFileName;
			this.RequestUpdate();
			ResourceInstance.MarkAsUnsaved();
		}
		
		private bool IsNotSupportedFileType(Blob blob, FileExtension extension)
		{
			// An upload is rejected if no type mapping has its extension, or if the detector finds
			// that the extension does not fit the bytes.
			return ResourceInstance.SupportedTypeMappings.None(mapping => extension == mapping.Extension) || !_mimeTypeDetector.IsExtensionValidForMimeType(blob.OriginalFileName, blob.BinaryData);
		}
		
		protected void OnFileUploadCanceled(object sender, EventArgs e)
		{
			this.RequestUpdate();
		}
		
		internal ResourceControlType ViewMode
		{
			set
			{
				// The value is kept in the state pocket under "DesiredViewMode".
				StatePocket[ViewModeKey] = value;
			}
		}
		
		private ImageViewOptionProvider MyOptionProvider
		{
			get
			{
				// The provider is looked up again on every access, using the state pocket key.
				return OptionProviderService.FromStatePocketKey<ImageViewOptionProvider>(StatePocket.StatePocketKey);
			}
		}
		
		protected override IOptionProvider OptionProvider
		{
			get
			{
				return MyOptionProvider;
			}
		}
		
		protected override void OnInitSafe(EventArgs e)
		{
			// Users without upload support or design rights get interaction mode, and this is set
			// before base.OnInitSafe is called.
			if (!UserAgent.Current.Supports(BrowserFeatures.Upload) || !SecurityService.CanDesignType(ResourceInstance, User.CurrentUser))
			{
				DesiredViewMode = ResourceControlType.Interact;
			}
			
			base.OnInitSafe(e);
			// These dependencies are used by the upload check and by PopulateControlValues, so
			// they are null before this point.
			FakeInjection.ForStatePocket(StatePocketKey).With<IResourceContentUrlHelper, IMimeTypeDetector>(delegate(IResourceContentUrlHelper resourceContentUrlHelper, IMimeTypeDetector mimeTypeDetector)
			{
				_resourceContentUrlHelper = resourceContentUrlHelper;
				_mimeTypeDetector = mimeTypeDetector;
			});
		}
		
		protected override void OnLoadSafe(EventArgs e)
		{
			base.OnLoadSafe(e);
			MyOptionProvider.Bind(this);
			ViewMode = DesiredViewMode;
			ImageUpload.Visible = DesiredViewMode == ResourceControlType.Design;
			// The upload icon is the default picture; PopulateControlValues replaces it when data
			// exists.
			BlobImage.ImageUrl = ContentUrlResolver.Create(WebCoreContent.Images_Upload_svg);
			if (DesiredViewMode == ResourceControlType.Design)
			{
				BlobImage.ToolTip = ImageViewText.ToolTip_UploadImage;
				BlobImage.Style["cursor"] = "pointer";
				// The mask joins the mapping extensions with commas, for example png and jpg
				// become 'png,jpg'.
				BlobImage.Attributes["OnClick"] = $"{ImageUpload.JavaScriptObjectName()}.Upload('{SupportedExtensionMask()}');";
			}
			else
			{
				Style["overflow"] = "hidden";
			}
		}
		
		private string SupportedExtensionMask()
		{
			return ResourceInstance.SupportedTypeMappings.Select(mapping => mapping.Extension).Join(",");
		}
		
		/// <summary>
		/// Left empty because the upload handler writes straight into ResourceInstance.
		/// </summary>
		public override void UpdateResource()
		{
		}
		
		internal override void PopulateControlValues()
		{
			// Placeholder size is used only when there is no data; real content keeps its own
			// dimensions.
			if (ResourceInstance.Data.IsNotEmpty())
			{
				BlobImage.ImageUrl = _resourceContentUrlHelper.GetContentUrlWithStatePocketKey(StatePocketKey);
				BlobImage.Style.Remove("width");
				BlobImage.Style.Remove("height");
			}
			else
			{
				BlobImage.Style["width"] = "32px";
				BlobImage.Style["height"] = "32px";
			}
		}
		
		public override bool ProceedWithSave()
		{
			// Data that is empty but not null still passes this check, even though it displays as
			// the placeholder.
			return ResourceInstance.Data != null;
		}
		
		protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
		{
			get
			{
				// The client script gets the same extension mask that the click handler uses.
				ExtractableScriptControlDescriptor descriptor = new(typeof(ImageView).FullName, this.ClientID);
				descriptor.AddProperty("UploadID", ImageUpload.JavaScriptVariableName);
				descriptor.AddProperty("AcceptedExtensions", SupportedExtensionMask());
				return descriptor;
			}
		}
		
		public const string ViewModeKey = "DesiredViewMode";
		
		private IResourceContentUrlHelper _resourceContentUrlHelper;
		
		private IMimeTypeDetector _mimeTypeDetector;
		
		protected Image BlobImage;
		
		protected Upload ImageUpload;
	}
}
