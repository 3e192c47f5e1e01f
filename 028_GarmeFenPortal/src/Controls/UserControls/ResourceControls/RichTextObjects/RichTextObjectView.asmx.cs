/*
 * Script-callable web service that returns evaluated rich text HTML for a state pocket key. Under
 * a session read lock it takes its dependencies from the pocket. It then finds the resource
 * through the existing view state, evaluating while locked on that view state, or else through a
 * resource reference stored in the pocket. Two evaluation exceptions are wrapped as web service
 * exceptions. A missing pocket or an unsupported resource gives an empty string.
 */
using System.Web.Script.Services;
using System.Web.Services;
using Pelvazo.Attributes;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.RichTextObjects;
using static GarmeFen.Portal.Controls.StaticStatePocketProvider;
using static GarmeFen.Portal.Modules.ResourceSessionExtensions;
using Resource = GarmeFen.Core.Resources.Resource;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects
{
	[WebService( Namespace = "http://tempuri.org/" )]
	[WebServiceBinding( ConformsTo = WsiProfiles.BasicProfile1_1 )]
	[ScriptService]
	public class RichTextService : WebService
	{
		private IRichTextEvaluatorFactory _richTextEvaluatorFactory;
		private IStatePocketViewStateProvider _statePocketViewStateProvider;

		[WebMethod]
		public string GetRichText( string statePocketKey )
		{
			using( WebServiceHelper.AcquireSessionReadLock() )
			{
				// Fills the fields that the private helpers read, so this must run before
				// GetRichTextFromStatePocket.
				FakeInjection.ForStatePocket( statePocketKey )
					.With( ( IRichTextEvaluatorFactory richTextEvaluatorFactory, IStatePocketViewStateProvider statePocketViewStateProvider ) =>
					       {
						       _richTextEvaluatorFactory = richTextEvaluatorFactory;
						       _statePocketViewStateProvider = statePocketViewStateProvider;
					       } );
				try
				{
					return GetRichTextFromStatePocket( statePocketKey );
				}
				catch( FilterByCalculationException filterByCalcEx )
				{
					throw new FilterByCalculationWebServiceException( filterByCalcEx );
				}
				catch( UnmappedQueryPartInReviewableResourceException unmappedQueryPartEx )
				{
					throw new UnmappedQueryPartWebServiceException( unmappedQueryPartEx );
				}
			}
		}

		private string GetRichTextFromStatePocket( string statePocketKey )
		{
			var statePocket = GetSafe( statePocketKey );
			if( !statePocket.ExistsInSession() ) return string.Empty;

			// A view state of another type gives null here, which falls through to the resource
			// reference path.
			var viewState = _statePocketViewStateProvider.GetExistingViewState( statePocket ) as Pelvazo.Web.Core.Resources.IResourceViewState;
			if( viewState != null )
			{
				lock( viewState )
				{
					// ReSharper disable once InconsistentlySynchronizedField
					return EvaluateRichText( statePocketKey, viewState.Resource );
				}
			}
			// Is null when the key holds no resource reference. EvaluateRichText then returns an
			// empty string.
			Resource resource = ( statePocket[ ResourceReferenceSessionKey ] as Core.Resources.IResourceReference )?.ResourceForWrite;
			return EvaluateRichText( statePocketKey, resource );
		}

		private string EvaluateRichText( string statePocketKey, [CanBeNull] Resource resource )
		{
			string result;
			if( resource is RichTextObject richTextObject )
			{
				// Uses the title context stored by RichTextObjectView, or the object itself when
				// none is set.
				result = _richTextEvaluatorFactory.CreateForStatePocket( statePocketKey, richTextObject, RichTextObjectView.GetTitleContext( statePocketKey ) ?? richTextObject ).Evaluate();
			}
			else if( resource is Resources.IHasTitle hasTitle && hasTitle.Title is not null )
			{
				// The roles swap here: the title's resource is evaluated, and the original
				// resource is passed as its title context.
				result = _richTextEvaluatorFactory.CreateForStatePocket( statePocketKey, hasTitle.Title.ResourceForWrite, resource ).Evaluate();
			}
			else
			{
				result = string.Empty;
			}

			return result;
		}
	}
}
