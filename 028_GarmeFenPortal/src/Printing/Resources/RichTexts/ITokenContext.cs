using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Printing.Resources.RichTexts
{
	/// <summary>Api for having access to the resource for when the tokens need to be evaluated</summary>
	public interface ITokenContext
	{
		/// <summary>The default context for use when a specific context is not available.</summary>
		/// <remarks>
		/// This context is able to resolve any token type, but may not give relevant result as <see cref="ITokenConverter">
		/// ITokenConverters</see> may be calibrating against different contexts than the one available here.
		/// </remarks>
		Resource Context { get; }
	}
}
