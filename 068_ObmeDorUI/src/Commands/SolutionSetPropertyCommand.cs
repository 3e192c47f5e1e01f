/*
 * Sets a property on the solution view model through the generic SetPropertyCommand base and its
 * property binder.
 */
using ObmeDor.UI.Models;
using ObmeDor.UI.Resources;
using ObmeDor.UICommon.Commands;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
	public class SolutionSetPropertyCommand : SetPropertyCommand<SolutionViewModel>
	{
		private readonly SolutionResource _solutionResource;

		public SolutionSetPropertyCommand(IPelvazoPropertyBinder propertyBinder, SolutionResource solutionResource)
			: base(propertyBinder)
		{
			_solutionResource = solutionResource;
		}

		/// <summary>
		/// Each read of Target creates a new SolutionViewModel around the injected
		/// SolutionResource.
		/// </summary>
		protected override SolutionViewModel Target => new(_solutionResource);
	}
}
