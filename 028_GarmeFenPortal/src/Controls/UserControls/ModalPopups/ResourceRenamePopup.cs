/*
 * Lets the user rename a resource and edit its description and notes, then saves it. Prepare
 * stores the display args, and OnInit fills the text boxes from the resource on first load.
 * Ok_Click validates the new name, then either saves and raises Closed with the resource id, or
 * reports the invalid name and stays open. The resource reference is kept in StatePocket under
 * "Resource", so later requests read it from there rather than from the display args.
 */
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
	public class ResourceRenamePopup : ModalPopupBase, ICanHasStatePocket, IProvidesStatePocketKeys, IScriptControl
	{
		private IResourceRepository _resourceRepository;
		private IUserActionLogger _userActionLogger;
		private IResourceNameValidator _resourceNameValidator;
		protected Panel Container;
		protected Label NameLabel;
		protected TextBox Name;
		protected Label DescriptionLabel;
		protected TextBox Description;
		protected Label NotesLabel;
		protected TextBox Notes;
		protected Button Ok;
		protected Button Cancel;

		public ResourceRenameDisplayArgs DisplayArgs { get; set; }

		public IResourceReference ResourceReference
		{
			get => (IResourceReference)StatePocket[@"Resource"];
			set => StatePocket[@"Resource"] = value;
		}

		public ResourceRenamePopup()
		{
			FakeInjection.Construct.With<IResourceRepository, IUserActionLogger, IResourceNameValidator>((resourceRepository, userActionLogger, resourceNameValidator) =>
			{
				_resourceRepository = resourceRepository;
				_userActionLogger = userActionLogger;
				_resourceNameValidator = resourceNameValidator;
			});
		}

		public override void Prepare(ModalPopupDisplayArgs displayArgs)
		{
			// The "as" cast leaves DisplayArgs null for other arg types, and OnInit dereferences
			// it on first load, so Prepare must supply ResourceRenameDisplayArgs before then.
			DisplayArgs = displayArgs as ResourceRenameDisplayArgs;
		}

		protected override void OnInit(System.EventArgs e)
		{
			base.OnInit(e);
			// The fields are filled only on first load, so later postbacks keep what the user
			// typed instead of reverting to the saved values.
			if (FirstTimeLoaded)
			{
                ResourceReference = DisplayArgs.ResourceReference;
				var resource = ResourceReference.ResourceForWrite;
				Name.Text = resource.Name.Value;
				ScriptManager.GetCurrent(Page).AjaxSetFocus(Name);
				Name.Attributes.Add(@"onfocusin", @"select();");
				Description.Text = resource.Description.Value;
				Notes.Text = resource.Notes;
			}
		}

		protected override void OnPreRenderWhenRendering(System.EventArgs e)
		{
			base.OnPreRenderWhenRendering(e);
			var scriptManager = System.Web.UI.ScriptManager.GetCurrent(Page);
			scriptManager.RegisterScriptControl(this);
			scriptManager.RegisterScriptDescriptors(this);
		}

		protected void Ok_Click(object sender, System.EventArgs e)
		{
			var resource = ResourceReference.ResourceForWrite;
			var validationResult =
				_resourceNameValidator.Validate(resource, resource?.Parent, Name.Text);
			// Only the name is validated, against the resource and its parent; description and
			// notes are written as entered.
			if (validationResult == NameValidateStatus.Success)
			{
				resource.Name.Value = Name.Text;
				resource.Description.Value = Description.Text;
				resource.Notes = Notes.Text;
				// The repository save runs inside the scope returned by the user-action logger,
				// and the scope is disposed once the save finishes or throws.
				using (_userActionLogger.Save(resource))
				{
					_resourceRepository.SaveOrCreate(resource);
				}
				InvokeClosed(new ResourceRenameClosedEventArgs { Action = ResourceRenameClosedEventArgs.RenamedAction, ResourceId = ResourceReference.Id });
			}
			else
			{
				// No Closed event is raised here, so the popup stays open for a corrected name.
				InvalidResourceNameHelper.NotifyInvalidResourceName(this, validationResult);
			}
		}

		protected void Cancel_Click(object sender, System.EventArgs e)
		{
			InvokeClosed(new ModalPopupClosedEventArgs(){ Action = ModalPopupClosedEventArgs.CommonActions.Cancel });
		}

		public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
		{
			// One client descriptor, named after this type's full name, is attached to the
			// Container panel's client id; GetScriptReferences supplies no scripts.
			yield return new EscapedScriptControlDescriptor(typeof (ResourceRenamePopup).FullName, Container.ClientID);
		}

		public IEnumerable<ScriptReference> GetScriptReferences()
		{
			yield break;
		}
	}

	public class ResourceRenameClosedEventArgs : ModalPopupClosedEventArgs
	{
		public const string RenamedAction = @"ResourceRenamedAction";

		public System.Guid ResourceId { get; set; }
	}

	[System.Serializable]
	public class ResourceRenameDisplayArgs : ModalPopupDisplayArgs
	{
		public IResourceReference ResourceReference { get; set; }
	}
}
