/*
 * Checks development Excel clients by signature, and lists the allowed Excel origins and audiences
 * for a method and request headers.
 */
namespace GarmeFen.Portal.Helpers
{
    public interface IExcelClientValidation
    {
        bool IsValidDevClient(string devTimeSignature);

        string[] GetAllowedExcelOrigins(string method, IHeaderAccessor headers);

        string[] GetAllowedExcelAudiences(string method, IHeaderAccessor headers);
    }
}
