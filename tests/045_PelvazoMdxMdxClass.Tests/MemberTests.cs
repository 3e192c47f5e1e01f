/*
 * Checks that adding an IS_DATAMEMBER element after a two-dimension, one-key member path stores it
 * as the intrinsic property.
 */
using Pelvazo.Mdx.MdxClass;
using Xunit;

namespace Pelvazo.Mdx.MdxClass.Tests
{
    public class MemberTests
    {
        [Fact]
        public void The_data_member_property_after_a_member_path_is_held_as_its_intrinsic_property()
        {
            var member = new Member().Dimension("Employee").Dimension("Employees").Key("12");
            var property = new MemberElement("IS_DATAMEMBER");

            member.Add(property);

            Assert.Same(property, member.IntrinsicMemberProperties);
            // The three elements are Employee, Employees and key 12, so the property was not
            // appended as a fourth.
            Assert.Equal(3, member.ExpressionList.Count);
        }
    }
}
