namespace Pelvazo.CubeModel
{
    /// <summary>
    /// Names of the intrinsic member properties the server returns with each member, as the keys
    /// of PelvazoMember.Properties. Written from PelvazoMember, which reads these three.
    /// </summary>
    public enum MemberPropertiesEnum
    {
        MEMBER_TYPE,
        HIERARCHY_UNIQUE_NAME,
        PARENT_UNIQUE_NAME
    }
}
