/*
 * Exposes named-set contents and application-wide data storage as web methods.
 * DownloadNameSetItems resolves a path to an id, loads the resource for reading as the current
 * user and checks that it is a named set. It then evaluates the members up to the injected cell
 * limit and copies each tuple into serializable member objects. Every failure, including thrown
 * exceptions, comes back as an unsuccessful result carrying a message.
 * CreateApplicationInformationPocket stores contents in application state under the pocket id.
 */
namespace GarmeFen.Portal.WebServices.v60
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Web;
    using System.Web.Services;
    using GarmeFen.Core.Settings.New;
    using GarmeFen.Portal.Modules;
    using Pelvazo.Text;
    using GarmeFen.Core.Resources;
    using Pelvazo.Query.QueryParts;
    using GarmeFen.Resources.Query.Sets;
    using Pelvazo.Collections;
    using GarmeFen.Core.Security;

    [WebService(Namespace = "http://vendor.example/webservices/bi/resource/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    [ExcludeInCloudAttribute]
    public class IntegrationService : WebService
    {
        NamedSetCellLimit _namedSetCellLimit;

        /// <summary>
        /// The cell limit is received through the callback registered here and later cast to int
        /// when it bounds the evaluation.
        /// </summary>
        public IntegrationService()
        {
            FakeInjection.Construct.With<NamedSetCellLimit>(namedSetCellLimit =>
            {
                _namedSetCellLimit = namedSetCellLimit;
            });
        }

        [WebMethod]
        public NamedSetContentsResult DownloadNameSetItems(string path)
        {

            // resourceId is assigned only inside the try; the final return is reached only when
            // the try completes, so it is always set by then.
            Guid resourceId;
            Collection<NamedSetTuple> tuples = new Collection<NamedSetTuple>();

            try
            {
                resourceId = WebServiceResourcePathHelper.ParseResourcePath(path);

                if (resourceId == Guid.Empty)
                    return new NamedSetContentsResult(false, WebServiceText.CannotFindResource.FormatWith(path));

                Resource resource = SecureResourceService.Static.GetResourceForRead(resourceId, GarmeFen.Core.Security.User.CurrentUser);

                // A null resource is reported as not found, quoting the resolved id instead of the
                // path.
                if (resource == null)
                    return new NamedSetContentsResult(false, WebServiceText.CannotFindResource.FormatWith(resourceId));

                PelvazoNamedSet namedSet = resource as PelvazoNamedSet;

                if (namedSet == null)
                    return new NamedSetContentsResult(false, WebServiceText.NotANamedSet.FormatWith(path));

                // Each evaluated tuple becomes one NamedSetTuple whose members keep the
                // evaluator's order.
                foreach (var t in PelvazoNamedSetEvaluator.GetMembers(namedSet, (int)_namedSetCellLimit))
                {
                    Collection<NamedSetMember> members = new Collection<NamedSetMember>();
                    t.Members.ForEach(m => members.Add(new NamedSetMember
                    {
                        UniqueName = m.UniqueName,
                        Caption = m.Caption,
                        Hierarchy = m.Hierarchy,
                        Description = m.Description
                    })
                    );
                    NamedSetTuple tuple = new NamedSetTuple(members);
                    tuples.Add(tuple);
                }
            }
            catch (Exception e)
            {
                return new NamedSetContentsResult(false, e.Message);
            }

            return new NamedSetContentsResult(true, WebServiceText.NamesetItemsReturned, new NamedSetContents(resourceId, tuples));
        }

        [WebMethod]
        public WebServiceResult CreateApplicationInformationPocket(Guid pocketId, NamedSetContents pocketContents)
        {

            // The key is the id's default string form; storing under an existing id replaces the
            // earlier contents, and the method always reports success.
            HttpContext.Current.Application[pocketId.ToString()] = pocketContents;

            return new WebServiceResult(success: true, message: WebServiceText.AppInformationPocketCreated.FormatWith(pocketId));
        }
    }
}
