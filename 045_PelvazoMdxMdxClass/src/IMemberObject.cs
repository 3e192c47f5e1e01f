/*
 * MDX node that exposes its intrinsic member properties as another MDX object.
 */
namespace Pelvazo.Mdx.MdxClass
{
    public interface IMemberObject : IMdxObject
    {
        IMdxObject IntrinsicMemberProperties { get; }
    }
}
