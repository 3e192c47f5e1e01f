/*
 * Exposes two JSON endpoints for lookup entries. Each resolves a pipeline step by its Guid and
 * passes the step and the injected pipeline to the lookup model builder. The builder returns the
 * entries either at the root or one level below a chain of parent relationships.
 */
using Pelvazo.Web.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [TypeScriptService]
    [Lock(LockType.Shared)]
    [ResourceController]
    public class LookupController:Controller
    {
        private readonly IPipeline _pipeline;
        private readonly LookupInfoModelBuilder _lookupInfoModelBuilder;

        public LookupController(IPipeline pipeline, LookupInfoModelBuilder lookupInfoModelBuilder)
        {
            _pipeline = pipeline;
            _lookupInfoModelBuilder = lookupInfoModelBuilder;
        }

        /// <summary>
        /// Indexing the pipeline with stepId selects the step, and the builder returns the
        /// root-level entries for that step.
        /// </summary>
        public JsonNetResult<IEnumerable<LookupInfoModel>> LookupRoot(Guid stepId)
        {
            return JsonNetResult.Create(_lookupInfoModelBuilder.LookupRoot(_pipeline, _pipeline[stepId]));
        }

        /// <summary>
        /// Select is lazy, so the Guids become RelationshipId values only as the builder enumerates
        /// the sequence.
        /// </summary>
        public JsonNetResult<IEnumerable<LookupInfoModel>> LookupLevel(Guid stepId, IEnumerable<Guid> parentRelationships)
        {
            return JsonNetResult.Create(
                _lookupInfoModelBuilder.LookupLevel(
                    _pipeline, 
                    _pipeline[stepId],
                    parentRelationships.Select(r => new RelationshipId(r))));
        }
    }
}
