namespace Pelvazo.CubeModel
{
    /// <summary>
    /// Names of the member properties (the MDSCHEMA_MEMBERS columns) that PelvazoMember keeps in
    /// its Properties dictionary, keyed by these names as text.
    /// </summary>
    public enum MemberPropertiesEnum
    {
        MEMBER_TYPE,
        HIERARCHY_UNIQUE_NAME,
        PARENT_UNIQUE_NAME
    }
}
