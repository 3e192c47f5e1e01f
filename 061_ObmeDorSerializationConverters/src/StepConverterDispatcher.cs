/*
 * Routes a step to the converter for its concrete kind, in both directions. Each of the twelve
 * step kinds has its own injected converter, and the two overrides hand one method per converter
 * to Match, which picks the one for the step's kind. The delegates are passed by position, so
 * their order must follow the case order of the Match methods on SStep and IStepState; both calls
 * list the converters in the same order. Supporting a new step kind needs a new constructor
 * parameter, a field, and a delegate at the right position in both calls.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = [typeof (IStepConverterDispatcher)])]
    public class StepConverterDispatcher : ReferenceTypeConverter<IStepState, SStep>, IStepConverterDispatcher
    {
        private readonly Core.ICommonOutputStepConverter commonOutputStepConverter;
        private readonly ISqlStepConverter sqlStepConverter;
        private readonly IAggregateStepConverter aggregateStepConverter;
        private readonly IUnionStepConverter unionStepConverter;
        private readonly IInitialMappingStepConverter initialMappingStepConverter;
        private readonly IInitialPassThroughStepConverter initialPassThroughStepConverter;
        private readonly IHistoryStepConverter historyStepConverter;
        private readonly IMappingStepConverter mappingStepConverter;
        private readonly IUnpivotStepConverter unpivotStepConverter;
        private readonly IClassificationStepConverter classificationStepConverter;
        private readonly IRestStepConverter restStepConverter;
        private readonly IForecastingStepConverter forecastingStepConverter;

        public StepConverterDispatcher(Core.ICommonOutputStepConverter commonOutputStepConverter,
            ISqlStepConverter sqlStepConverter,
            IAggregateStepConverter aggregateStepConverter,
            IUnionStepConverter unionStepConverter,
            IInitialMappingStepConverter initialMappingStepConverter,
            IInitialPassThroughStepConverter initialPassThroughStepConverter,
            IHistoryStepConverter historyStepConverter,
            IMappingStepConverter mappingStepConverter,
            IUnpivotStepConverter unpivotStepConverter,
            IClassificationStepConverter classificationStepConverter,
            IRestStepConverter restStepConverter,
            IForecastingStepConverter forecastingStepConverter)
        {
            this.commonOutputStepConverter = commonOutputStepConverter;
            this.sqlStepConverter = sqlStepConverter;
            this.aggregateStepConverter = aggregateStepConverter;
            this.unionStepConverter = unionStepConverter;
            this.initialMappingStepConverter = initialMappingStepConverter;
            this.initialPassThroughStepConverter = initialPassThroughStepConverter;
            this.historyStepConverter = historyStepConverter;
            this.mappingStepConverter = mappingStepConverter;
            this.unpivotStepConverter = unpivotStepConverter;
            this.classificationStepConverter = classificationStepConverter;
            this.restStepConverter = restStepConverter;
            this.forecastingStepConverter = forecastingStepConverter;
        }

        protected override IStepState ToDomainModelWhenNotNull(SStep serializationModel)
        {
            // The delegates run in this order: initial mapping, initial pass-through, mapping,
            // SQL, union, aggregate, unpivot, history, common output, classification, rest,
            // forecasting. Two swapped entries compile only if their delegate types match;
            // otherwise compilation fails.
            return serializationModel.Match<IStepState>(initialMappingStepConverter.ToDomainModel, initialPassThroughStepConverter.ToDomainModel, mappingStepConverter.ToDomainModel, sqlStepConverter.ToDomainModel, unionStepConverter.ToDomainModel, aggregateStepConverter.ToDomainModel, unpivotStepConverter.ToDomainModel, historyStepConverter.ToDomainModel, commonOutputStepConverter.ToDomainModel, classificationStepConverter.ToDomainModel, restStepConverter.ToDomainModel, forecastingStepConverter.ToDomainModel);
        }

        protected override SStep ToSerializationModelWhenNotNull(IStepState domainModel)
        {
            return domainModel.Match<SStep>(initialMappingStepConverter.ToSerializationModel, initialPassThroughStepConverter.ToSerializationModel, mappingStepConverter.ToSerializationModel, sqlStepConverter.ToSerializationModel, unionStepConverter.ToSerializationModel, aggregateStepConverter.ToSerializationModel, unpivotStepConverter.ToSerializationModel, historyStepConverter.ToSerializationModel, commonOutputStepConverter.ToSerializationModel, classificationStepConverter.ToSerializationModel, restStepConverter.ToSerializationModel, forecastingStepConverter.ToSerializationModel);
        }
    }
}
