/*
 * Base for controls that show a resource, plus static loaders that pick and create the right
 * control for a resource reference and a control type. Each loader hands a delegate to
 * SafeLoadResourceControl, which logs any exception and returns an ErrorView control instead. The
 * validating path runs ResourceValidator and then joins the non-validating path. That path rejects
 * unusable references, finds the resource view by type name, checks the requested mode against the
 * modes the view advertises, creates the control for that mode and records the mode on it.
 */
using System;
using System.Web;
using System.Web.UI;
using GarmeFen.Core.Resources;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls
{
	public abstract class ResourceControl : BaseControl, IResourceControl
	{
		internal static string ResourceControlPath(string viewLocation)
			=> "~/Controls/UserControls/ResourceControls/" + viewLocation;

		public virtual ResourceControlType DesiredViewMode { get; set; }

		public virtual Type DefaultRibbonTab => typeof(OptionItemTypes.Tabs.Home);

		internal static IResourceControl LoadResourceControl(TemplateControl containingControl, IResourceReference resourceReference, ResourceControlType controlType, bool checkPermissions, ILicenseWrapper licenseWrapper)
			=> SafeLoadResourceControl(() => TryLoadResourceControlWithValidation(containingControl, resourceReference, controlType, checkPermissions, licenseWrapper), containingControl);

		// these cases we don't validate the resource or check permissions.
		// -- If someone has a view of an item on their page they can still click save and 
		//    it can still break (which is a natural consequence of deleting a resource)
		internal static IResourceControl LoadResourceControlWithoutValidation(TemplateControl containingControl, IResourceReference resourceReference, ResourceControlType controlType)
			=> SafeLoadResourceControl(() => TryLoadResourceControlWithoutValidation(containingControl, resourceReference, controlType), containingControl);

		/// <summary>
		/// Both catches return an error control instead of rethrowing. Deleted resources are logged
		/// at Information with their LogMessage, and every other failure at Warning. An exception
		/// thrown while building the error control itself is not caught here.
		/// </summary>
		private static IResourceControl SafeLoadResourceControl(Func<IResourceControl> tryLoadControl, TemplateControl containingControl)
		{
			try
			{
				return tryLoadControl();
			}
			catch (ResourceDeletedException e)
			{
				Serilog.Log.Information(e, "Could not load resource control: {Reason}.", e.LogMessage);
				return CreateErrorControl(containingControl, e);
			}
			catch (Exception e)
			{
				Serilog.Log.Warning(e, "An error occurred while loading the resource control");
				return CreateErrorControl(containingControl, e);
			}
		}

		private static ResourceControl CreateErrorControl(TemplateControl containingControl, Exception exc)
		{
            // The loaded ErrorView is cast to ResourceControl, and its message is set only when it
            // also implements IHasErrorMessage.
            var errorView = (ResourceControl)containingControl.LoadControl(
					GarmeFen.Portal.Controls.UserControls.ResourceControls.ErrorView.ControlPath);
            errorView.IfIs<GarmeFen.Portal.Controls.UserControls.ResourceControls.IHasErrorMessage>(errorControl
				=> errorControl.LocalizedError = exc.GetLocalizedMessage());
			return errorView;
		}

		private static IResourceControl TryLoadResourceControlWithValidation(TemplateControl containingControl,
			IResourceReference resourceReference, ResourceControlType controlType, bool checkPermissions, ILicenseWrapper licenseWrapper)
		{
			// Only the View mode is passed to the validator as a resource view.
			bool isResourceView = controlType == ResourceControlType.View;

			ResourceValidator validator = new ResourceValidator(resourceReference,
				new ResourceValidatorConfiguration(isResourceView, checkPermissions));
			// If validation throws, no control is created and the safe loader returns the error
			// view instead.
			validator.Validate(licenseWrapper);

			return TryLoadResourceControlWithoutValidation(containingControl, resourceReference, controlType);
		}

		private static IResourceControl TryLoadResourceControlWithoutValidation(TemplateControl containingControl,
			IResourceReference resourceReference, ResourceControlType controlType)
		{
			// An unusable reference raises ResourceDeletedException, which the safe loader logs at
			// Information rather than Warning.
			if (!resourceReference.IsUsable)
				throw new ResourceDeletedException(resourceReference.Name);

			// use a typed control based on the resource type
			Type resourceType = resourceReference.ResourceForRead.GetType();
			// The index is keyed by the simple type name, so resource types that share a name in
			// different namespaces resolve to the same view.
			var resourceView = ResourceViewIndex.Static[resourceType.Name];
			// Support is checked only for modes where IsResourceViewMode is true. For example, a
			// View request against a view whose AdvertisedViewModes lacks View throws here, and
			// the error view then receives that exception's localized message.
			if (controlType.IsResourceViewMode() && resourceView.AdvertisedViewModes.None(t => t == controlType))
				throw new LocalizedException($"Unsupported resource view mode: {controlType} ({resourceType.Name})",
					ControlText.Message_ResourceViewNotSupported);

			var resourceControl = LoadResourceControl(containingControl, controlType, resourceView, resourceType);
			resourceControl.DesiredViewMode = controlType;
			return resourceControl;
		}

		private static IResourceControl LoadResourceControl(TemplateControl containingControl, 
			ResourceControlType controlType, IResourceView resourceView, Type resourceType)
		{
			switch (controlType)
			{
				case ResourceControlType.Design:
					// Views that are not Web Forms views get an MvcWrappingResourceControl in both
					// Design and View modes.
					if (resourceView is IWebFormsResourceView wfView)
					{
						// An empty design path yields null rather than a control. A loaded control
						// that is not a ResourceControl fails the cast with InvalidCastException,
						// which the safe loader catches.
						return wfView.DesignUserControlPath.IsNullOrEmpty() ? null
							: (ResourceControl)containingControl.LoadControl(wfView.DesignUserControlPath)
								?? throw new PortalException($"Found a path to a control of type {resourceType.Name}/{controlType} but failed to load it.");
					}
					else
						return new MvcWrappingResourceControl();
				case ResourceControlType.View:
					if (resourceView is IWebFormsResourceView vfView)
					{
						return vfView.InteractiveUserControlPath.IsNullOrEmpty() ? null
							: (ResourceControl)containingControl.LoadControl(vfView.InteractiveUserControlPath)
								?? throw new PortalException($"Found a path to a control of type {resourceType.Name}/{controlType} but failed to load it.");
					}
					else
						return new MvcWrappingResourceControl();
				case ResourceControlType.Security:
					return new ResourceSecurityView();
				case ResourceControlType.Properties:
					return new ResourcePropertiesView();
				default:
					throw new InvalidOperationException($"Invalid resource control type specified: {controlType}");
			}
		}

		/// <summary>
		/// These are the default save hooks: saving proceeds and UpdateResource does nothing unless
		/// a subclass overrides them.
		/// </summary>
		public virtual bool ProceedWithSave() => true;
		public virtual void UpdateResource() { }

		public abstract Resource ResourceInstanceGeneric { get; }
		public abstract bool CanBeSetAsHomepage { get; }
		public abstract bool CanBeSetAsFavorite { get; }
		public abstract bool CanViewReportingOptions { get; }
		public abstract IResourceReference ResourceReference { get; set; }
		public abstract NavigationPaneConfig CreateNavigationPaneConfig();
	}
}
