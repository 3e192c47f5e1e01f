namespace Pelvazo.Mdx.MdxClass
{
	/// <summary>
	/// Member elements that can produce a copy of themselves.
	/// </summary>
	public interface IMemberElement : IMdxObject
	{
		// declare "clone" method
		IMemberElement Clone();
	}
}
