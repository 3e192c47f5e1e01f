/*
 * Node contract adding a read-only ReturnType string to MDX objects.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public interface IExpression : IMdxObject
	{
		string ReturnType
		{
			get;
		}
	}
}
