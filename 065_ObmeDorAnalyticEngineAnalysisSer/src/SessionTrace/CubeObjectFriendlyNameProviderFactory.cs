/*
 * Builds the lookup behind CubeObjectFriendlyNameProvider. It generates a database alter
 * definition for the current model with no roles and no processed timestamps. It then maps each
 * dimension id, and each measure group id of the first cube, to a caption. A caption is a
 * translation when a culture can be chosen and the object has one for it; otherwise it is the
 * object's Name. If generation throws an exception that AlwaysThrow does not flag, the lookup
 * comes back empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Security;
using ObmeDor.Ssas.Common;
using Pelvazo.Primitives;
using Pelvazo.Time;

namespace ObmeDor.AnalyticEngine.AnalysisServices.SessionTrace
{
    public class CubeObjectFriendlyNameProviderFactory
    {
private readonly IReadOnlyModel model;
        private readonly IAlterGeneratorBuilder alterGeneratorBuilder;
        private readonly IDominantSubCultureProvider dominantSubCultureProvider;
        private readonly IPublishedModelVersionProvider modelVersionProvider;

        public CubeObjectFriendlyNameProviderFactory(IReadOnlyModel model, IAlterGeneratorBuilder alterGeneratorBuilder, IDominantSubCultureProvider dominantSubCultureProvider, IPublishedModelVersionProvider modelVersionProvider)
        {
            this.model = model;
            this.alterGeneratorBuilder = alterGeneratorBuilder;
            this.dominantSubCultureProvider = dominantSubCultureProvider;
            this.modelVersionProvider = modelVersionProvider;
        }

        /// <summary>
        /// The lookup is built here, eagerly, so alter generation runs once per provider and later
        /// path lookups only read the dictionary.
        /// </summary>
        public ICubeObjectFriendlyNameProvider Create(IWarehouseConnectionInfo warehouseConnectionInfo, ICubeConfiguration cubeConfiguration)
        {
            return new CubeObjectFriendlyNameProvider(CreatePipelineNameLookup(warehouseConnectionInfo, cubeConfiguration));
        }

        private IReadOnlyDictionary<CubeObjectId, string> CreatePipelineNameLookup(IWarehouseConnectionInfo warehouseConnectionInfo, ICubeConfiguration cubeConfiguration)
        {
            // Null means generation failed and was swallowed; the provider is still built, over an
            // empty map.
            var dbAlter = SafeGenerateAlter(warehouseConnectionInfo, cubeConfiguration);
            if (dbAlter == null)
            {
                return new Dictionary<CubeObjectId, string>();
            }

            var database = dbAlter.ObjectDefinition.Database;

            var cultureForTranslations = DefaultCultureInfoForTranslations(database);

            var nameLookup = new Dictionary<CubeObjectId, string>();

            // Indexer assignment rather than Add, so a repeated id overwrites the earlier caption
            // instead of throwing.
            database.Dimensions.ForEach(d =>
            {
                nameLookup[new CubeObjectId(d.Id)] = GetCaption(d, cultureForTranslations);
            });
            // Skips a null or empty cube array; only the first cube's measure groups are mapped.
            if (database.Cubes?.Length > 0)
            {
                database.Cubes[0].MeasureGroups.ForEach(m =>
                {
                    nameLookup[new CubeObjectId(m.Id)] = GetCaption(m, cultureForTranslations);
                });
            }

            return nameLookup;
        }

        /// <summary>
        /// Expands the model's default culture into candidates through the dominant sub-culture
        /// provider. It returns the first candidate whose LCID appears among the first dimension's
        /// translation languages. Example: candidates with LCIDs 1033 and 2057, and a first
        /// dimension translated only to 2057, give the second candidate. With no dimensions, the
        /// first candidate is returned untested. No translations, no match or an unknown culture
        /// name give null, and GetCaption then uses Name.
        /// </summary>
        private CultureInfo DefaultCultureInfoForTranslations(Database database)
        {
            try
            {
                var defaultCulture = CultureInfo.GetCultureInfo(model.DefaultCultureName);
                var alternateCultures = dominantSubCultureProvider.GetDominantSubCulturesIfNeutral(defaultCulture).ToList();

                var numericDimension = database.Dimensions.FirstOrDefault();
                if (numericDimension == null)
                {
                    return alternateCultures.FirstOrDefault();
                }

                if (numericDimension.Translations == null)
                {
                    return null;
                }

                var availableTranslations = numericDimension.Translations.Select(t => t.Language).ToHashSet();

                return alternateCultures.FirstOrDefault(c => availableTranslations.Contains(c.LCID));
            }
            catch (CultureNotFoundException)
            {
                // GetCultureInfo throws this for an unrecognised default culture name.
                return null;
            }
        }

        /// <summary>
        /// Feeds the generator the model, version provider, cube configuration and connection, plus
        /// an empty security model, a default Version and empty timestamp sets. Exceptions flagged
        /// by AlwaysThrow are rethrown; all others give null.
        /// </summary>
        private DatabaseAlter SafeGenerateAlter(IWarehouseConnectionInfo warehouseConnectionInfo, ICubeConfiguration cubeConfiguration)
        {
            try
            {
                var alter = alterGeneratorBuilder.BuildDatabaseAlterGenerator()
                    .Generate(model, modelVersionProvider, NoSecurity(), new Version(), new CubeLastProcessedTimestamps(),
                        new AnalysisServices.Processing.AccumulatedUpdatedTimestamps(Array.Empty<CubeLastProcessedTimestamp>(), Array.Empty<CubeLastProcessedTimestamp>()), 
                        cubeConfiguration, warehouseConnectionInfo);

                return alter;
            }
            catch (Exception e)
            {
                if (e.AlwaysThrow()) throw;
                return null;
            }
        }

        private static ModelSecurity NoSecurity()
        {
            return new ModelSecurity(Array.Empty<ResolvedModelRole>());
        }

        /// <summary>
        /// Uses the caption of the translation whose Language equals the culture's LCID. Null or
        /// empty translations, a null culture, no match or a null caption fall back to Name.
        /// </summary>
        private static string GetCaption(MeasureGroup measureGroup, CultureInfo cultureToUse)
        {
            if (measureGroup.Translations == null || measureGroup.Translations.Length == 0 || cultureToUse == null)
            {
                return measureGroup.Name;
            }
            var translatedMeasureGroup = measureGroup.Translations.FirstOrDefault(t => t.Language == cultureToUse.LCID);
            return translatedMeasureGroup?.Caption ?? measureGroup.Name;
        }

        /// <summary>
        /// Same rule as the measure group overload.
        /// </summary>
        private static string GetCaption(Dimension dimension, CultureInfo cultureToUse)
        {
            if (dimension.Translations == null || dimension.Translations.Length==0 || cultureToUse==null)
            {
                return dimension.Name;
            }
            var translatedDimension = dimension.Translations.FirstOrDefault(t => t.Language == cultureToUse.LCID);
            return translatedDimension?.Caption ?? dimension.Name;
        }
    }
}
