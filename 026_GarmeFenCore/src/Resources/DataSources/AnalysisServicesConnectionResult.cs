/*
 * Collects status entries from a connection check and derives overall success from them. Callers
 * add entries through Add or AddRange and read the result afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources.DataSources
{
    public class AnalysisServicesConnectionResult
    {
        private readonly List<AnalysisServicesConnectionStatusDetails> _statusDetails = new List<AnalysisServicesConnectionStatusDetails>();

        /// <summary>
        /// Recomputed on each read. It is false as soon as any entry has Status Fail, and true when
        /// no entries have been added at all.
        /// </summary>
        public bool ConnectionSuccessful => StatusDetails.All(d => d.Status != Status.Fail);

        public string ConnectedAs { get; set; }

        public IEnumerable<AnalysisServicesConnectionStatusDetails> StatusDetails => _statusDetails;

        public void Add(AnalysisServicesConnectionStatusDetails statusDetails) => _statusDetails.Add(statusDetails);

        public void AddRange(IEnumerable<AnalysisServicesConnectionStatusDetails> statusDetails) => statusDetails.ForEach(Add);
    }

    [Serializable]
    public class AnalysisServicesConnectionStatusDetails
    {
        public AnalysisServicesConnectionStatusDetails(string title, Tier tier)
        {
            Tier = tier;
            Title = title;
        }

        public Tier Tier { get; set; }
        /// <summary>
        /// The constructor does not set this, so it keeps the enum's default until it is assigned.
        /// </summary>
        public Status Status { get; set; }
        public string Title { get; set; }
        public string Details { get; set; }
        public string Description { get; set; }
    }
}
