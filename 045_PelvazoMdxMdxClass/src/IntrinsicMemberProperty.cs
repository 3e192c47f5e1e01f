/*
 * Fixed set of intrinsic member property names. Underlying integers follow declaration order from
 * zero, so reordering changes any stored numeric values.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public enum IntrinsicMemberProperty
	{
        ACTION_TYPE,
		CAPTION,
		CHILDREN_CARDINALITY,
		CUBE_NAME,
		CUSTOM_ROLLUP,
		CUSTOM_ROLLUP_PROPERTIES,
		DESCRIPTION,
		DIMENSION_UNIQUE_NAME,
        HIERARCHY_UNIQUE_NAME,
		IS_DATAMEMBER,
		KEY,
		LCID,
		LEVEL_NUMBER,
		LEVEL_UNIQUE_NAME,
		MEMBER_CAPTION,
		MEMBER_KEY,
		MEMBER_NAME,
		MEMBER_TYPE,
		MEMBER_UNIQUE_NAME,
		MEMBER_VALUE,
		PARENT_COUNT,
		PARENT_LEVEL,
		PARENT_UNIQUE_NAME,
		SKIPPED_LEVELS,
		UNARY_OPERATOR,
	}
}
