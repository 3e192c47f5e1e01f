/*
 * Maps a query user to a security hash string.
 */
namespace Pelvazo.Olap
{
    public interface ICubeSecurityHashes
    {
        string ForUser(QueryUser queryUser);
    }

}
