using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Query.Diagnosis
{
    /// <summary>
    /// Simple class for passing diagnosis info about a <see cref="IQueryPart">query part</see> without a direct reference to the query part
    /// </summary>
    /// <remarks>
    /// Used primarily by diagnosis modules, exceptions, etc. to pass simple messages up to the presentation layer. 
    /// Specifically useful when the data source in question can't be trusted to providestable data for a 
    /// <see cref="QueryPartDiagnosisException"/>.
    /// For instance, some providers often give junk (mostly empty) <see cref="IQueryPart.Caption">captions</see>, 
    /// <see cref="IQueryPart.Name">names</see>, or <see cref="IQueryPart.Guid">ids</see> for the 
    /// <see cref="IQueryPart"/>s they provide, whilst still supplying valid diagnosis messages. 
    /// Having this intermediate class to query before initiating contact with the data source when serializing a
    /// throwing of a <see cref="ResourceDiagnosisException{T}"/> for a <see cref="QueryPartDiagnosisException"/>
    /// allows those potentially junk <see cref="IQueryPart"/> member's values to be considered regardless of 
    /// serialized format specifics. 
    /// </remarks>
    public class QueryPartDiagnosis : ResourceDiagnosis
    {
        /// <summary>
        /// Constructor providing for simple cast
        /// </summary>
        /// <param name="queryPart"><see cref="IQueryPart"/> that the <see cref="ResourceDiagnosis"/> pertains to</param>
        /// <param name="errorCode">a diagnosis code</param>
        /// <param name="helpLink">a link to a help resource</param>
        public QueryPartDiagnosis(IQueryPart queryPart, string technicalMessage, string advancedMessage, OlapErrorCode errorCode, string simpleMessage = null, [CanBeNull] string helpLink = null) : base(technicalMessage, advancedMessage, simpleMessage)
        {
            // Stored as given; nothing here checks for null, so consumers of a diagnosis should
            // not assume a query part is present.
            QueryPart = queryPart;
            ErrorCode = errorCode;
            HelpLink = helpLink;
        }

        public IQueryPart QueryPart { get; }

        /// <summary>
        /// Callers such as the reference collapser match on this code to decide whether a failure
        /// may be ignored.
        /// </summary>
        public OlapErrorCode ErrorCode { get; }

        [CanBeNull]
        public string HelpLink { get; }
    }

    /// <summary>
    /// Base for diagnosis payloads carrying three levels of message detail; the simple message is
    /// optional and defaults to null.
    /// </summary>
    public abstract class ResourceDiagnosis
    {
        /// <summary>
        /// The technical and advanced messages are required by signature but not validated, so null
        /// values pass through unchanged.
        /// </summary>
        protected ResourceDiagnosis(string technicalMessage, string advancedMessage, string simpleMessage = null)
        {
            SimpleMessage = simpleMessage;
            AdvancedMessage = advancedMessage;
            TechnicalMessage = technicalMessage;
        }

        public string SimpleMessage { get; private set; }

        public string AdvancedMessage { get; private set; }

        public string TechnicalMessage { get; private set; }
    }
}
