/*
 * Emails all admins: lists their addresses, sends a LocalizedEmail, or sends from a template code
 * with JObject data; both sends are cancellable.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Portal.Helpers.Admin.Email;

public interface IAdminEmailer
{
    IEnumerable<string> AllAdminEmailAddresses();
    Task EmailAllAdmins(LocalizedEmail message, CancellationToken cancellationToken);
    Task EmailAllAdminsFromTemplate(
        string templateCode,
        Newtonsoft.Json.Linq.JObject templateData, 
        CancellationToken cancellationToken);
}
