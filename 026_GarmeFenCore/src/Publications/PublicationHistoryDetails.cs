/*
 * Plain record of one publication attempt: who received it, when, which publication, its resulting
 * status and result details.
 */
using System;

namespace GarmeFen.Core.Publications
{
    public class PublicationHistoryDetails
    {
        public string Recipient { get; set; }
        public DateTime Timestamp { get; set; }
        public Guid PublicationId { get; set; }
        public PublicationStatus Status { get; set; }
        public IPublicationResult Details { get; set; }
    }
}
