/*
 * Which kinds of member to select; Both (3) equals Users (1) plus Groups (2).
 */
namespace GarmeFen.Portal.Controls.UserControls.UserGroupSelector
{
    public enum MemberType
    {
        Users = 1, Groups = 2, Both = 3
    }
}
