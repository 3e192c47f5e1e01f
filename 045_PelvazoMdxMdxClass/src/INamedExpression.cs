/*
 * Contract for expressions that expose their name as an MDX object.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public interface INamedExpression
	{
		IMdxObject Name
		{
			get;
		}
	}
}
