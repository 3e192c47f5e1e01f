/*
 * Displays and edits a rich text object. At init it takes an evaluator and a theme manager from
 * the state pocket, evaluates the resource into HTML, and writes that into the static element and,
 * when needed, into the editor. The editor shows only in design mode, and any edit marks the
 * resource unsaved. RefreshDataContent refreshes the resource and evaluates it again. A title
 * context kept in the state pocket lets evaluation use a resource other than the one shown.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Autofac;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.SimpleSlicers;
using GarmeFen.Portal.Controls.UserControls.RichTextEditor;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.RichTextObjects;
using GarmeFen.Resources.Slicers;
using GarmeFen.Resources.Themes;
using Pelvazo.DependencyInjection;
using Pelvazo.Exceptions;
using Pelvazo.Primitives;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Resources;
using static GarmeFen.Portal.Controls.StaticStatePocketProvider;
using static GarmeFen.Portal.PortalContent;
using static Pelvazo.Web.Core.Resources.ResourceControlType;
using Resource = GarmeFen.Core.Resources.Resource;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects
{
	public class RichTextObjectView : InteractiveResourceControl<RichTextObject>, IRefreshableView, IHasPlaceholders
	{
		private IRichTextEvaluator _evaluator;

		public static IEnumerable<string> StyleSheets => Array.Empty<string>();
		public override IEnumerable<string> ResourceStyleSheets => StyleSheets;

		protected QueryParameterContainer filterPane;
		protected HtmlGenericControl StaticRichText;
		protected HtmlGenericControl StaticRichTextContent;
		protected UserControls.RichTextEditor.RichTextEditor Editor;

		protected override void OnInitSafe( EventArgs e )
		{
			base.OnInitSafe( e );
			FakeInjection.ForStatePocket( StatePocketKey )
				.With( ( IRichTextEvaluatorFactory evaluatorFactory, IResourceViewState viewState, IThemeManagerFactory themeManagerFactory ) =>
				       {
					       // The control and the editor share one evaluator, so RefreshDataContent
					       // evaluates with the same instance the editor holds.
					       _evaluator = Editor.Evaluator = evaluatorFactory.CreateForViewState( viewState.ViewStateKey, ResourceInstance, TitleContext );
					       Editor.ThemeManager = themeManagerFactory.Create( ResourceInstance );
				       } );

			// The stored HTML is the fallback. If evaluation throws an unmapped query part
			// exception, the exception is recorded and the stored HTML is shown instead.
			string content = ResourceInstance.ContentHtml;

			try
			{
				content = _evaluator.Evaluate();
			}
			catch( UnmappedQueryPartInReviewableResourceException e2 )
			{
				UnmappedQueryPartException = e2;
			}
			StaticRichTextContent.InnerHtml = content;

			// The editor is reseeded on first load or outside design mode. On later design-mode
			// loads it keeps its current content.
			if( FirstTimeLoaded || DesiredViewMode != Design )
				Editor.UpdateViewFromContent( content );

			Editor.ContentChanged += OnEditorContentChanged;

			SimpleSlicerController.SetupSlicer( this, filterPane.SimpleSlicer, Array.Empty<Slicer>() );
			Editor.Visible = DesiredViewMode == Design;
			// Placeholders are shown only in design mode and only for a resource that has not been
			// persisted yet.
			ControlElementStates.DesignPlaceholdersVisible = DesiredViewMode == Design && !ResourceInstance.IsPersisted;
		}

		private void OnEditorContentChanged( object sender, EventArgs e )
		{
			ResourceInstance.MarkAsUnsaved();
		}

		private const string TitleContextKey = "TitleContext";
		public static void SetTitleContext( string statePocketKey, Resource titleContext ) => GetOrCreate( statePocketKey )[ TitleContextKey ] = titleContext;
		public static Resource GetTitleContext( string statePocketKey ) => GetOrCreate( statePocketKey )[ TitleContextKey ] as Resource;
		/// <summary>
		/// Falls back to the displayed resource when the pocket holds no entry under the key or the
		/// entry is not a Resource.
		/// </summary>
		private Resource TitleContext => StatePocket[ TitleContextKey ] as Resource ?? ResourceInstance;

		public override void UpdateResource()
		{
		}

		internal override void PopulateControlValues()
		{
		}

		#region IRefreshableView Members

		public void RefreshDataContent()
		{
			ResourceInstance.RefreshResourceContent();
			// Unlike init, this writes the evaluated HTML back into ContentHtml, and evaluation
			// exceptions are not caught here.
			ResourceInstance.ContentHtml = _evaluator.Evaluate();

			StaticRichTextContent.InnerHtml = ResourceInstance.ContentHtml;
			this.RequestUpdate();
		}

		#endregion

		protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
		{
			get
			{
				var scriptDescriptor = new ExtractableScriptControlDescriptor( typeof( RichTextObjectView ).FullName, ClientID );
				// The client script is in literal mode in every view mode except Design.
				scriptDescriptor.AddProperty( "LiteralMode", DesiredViewMode != Design );
				return scriptDescriptor;
			}
		}

		public bool AllowTogglePlaceholders => DesiredViewMode == Design;
	}
}
