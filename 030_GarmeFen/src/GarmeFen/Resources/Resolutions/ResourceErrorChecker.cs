/*
 * Checks a set of resource references in parallel and maps each one to an error string, or to null
 * when it passes. BuildErrorMap runs GetResourceError once for each distinct reference. Each call
 * reloads the resource, checks its persisted references, then diagnoses its query, and turns any
 * exception into a message. When the caller asks, resources whose connection cannot query are
 * skipped and a warning flag is raised. A counter shared by the parallel workers and guarded by a
 * lock drives CurrentProgress.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Caching;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.ImportExport;
using GarmeFen.Resources.Query.QueryDiagnosis;
using Pelvazo.Collections;
using Pelvazo.Collections.Threading;
using Pelvazo.Exceptions;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Text;
using Pelvazo.Threading;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.Resolutions
{
    public class ResourceErrorChecker : IResourceErrorChecker, IProvidesProgress
    {
        /// <summary>
        /// Counts finished checks. It is incremented under a lock and read by CurrentProgress.
        /// </summary>
        private int _numComplete;
        private readonly IReadOnlyList<IResourceReference> _references;
        private bool _showConnectionSkippedWarning;

        public ResourceErrorChecker(IEnumerable<IResourceReference> references)
        {
            // Snapshots the references so the count used for progress stays fixed for this
            // checker.
            _references = references.ToArray();
        }

        public IDictionary<IResourceReference, string> BuildErrorMap(bool skipNonQueryableConnection = false)
        {
            // Progress restarts on each run. _showConnectionSkippedWarning is not reset here, so
            // once it is set it stays true.
            _numComplete = 0;

            // The dictionary is built after AsSequential, on one thread. Skipped results are left
            // out, so the map holds only checked references, with a null value for those that
            // passed. Keys compare by Id.
            return _references.Distinct().AsParallelInContext(WebContext.Current).Select(reference => GetResourceError(reference, skipNonQueryableConnection)).Where(result => !result.IsSkipped).AsSequential().ToDictionary(r => r.Reference, r => r.Error, new GenericEqualityComparer<IResourceReference>((a, b) => a.Id == b.Id, (a) => a.GetHashCode()));
        }

        public bool ShowConnectionSkippedWarning => _showConnectionSkippedWarning;

        private class ResourceErrorCheckingResult
        {
            public IResourceReference Reference { get; set; }

            public string Error { get; set; }

            public bool IsSkipped { get; set; }
        }

        private ResourceErrorCheckingResult GetResourceError(IResourceReference reference, bool skipNonQueryableConnection)
        {
            var result = new ResourceErrorCheckingResult
            {
                Reference = reference,
            };

            try
            {
                reference.RefreshFromPersistence();
                var resource = reference.ResourceForWrite;
                if (resource == null)
                {
                    // A reference whose resource cannot be loaded gets no error.
                    return result;
                }

                // An inherited connection that cannot query takes precedence over skipping. Such a
                // resource is never skipped and gets only the reference check.
                if (ResourceHasInvalidInheritedConnection(resource))
                {
                    result.Error = ValidateResourceReferences(resource).NullIfEmpty();
                }
                else
                {
                    if (SkipResource(skipNonQueryableConnection, resource))
                    {
                        result.IsSkipped = true;
                        // Workers set this without the lock, but they only ever set it to true.
                        _showConnectionSkippedWarning = true;
                        return result;
                    }

                    // A reference error wins. The query is diagnosed only when every persisted
                    // reference resolves, and empty diagnosis text becomes null.
                    result.Error = ValidateResourceReferences(resource) ?? ValidateQuery(resource).NullIfEmpty();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Warning(ex, "An error occurred while checking resource errors");
                // An empty localized message falls back to the generic unknown-error text.
                var message = ex.GetLocalizedMessage().NullIfEmpty() ?? ResourceText.Message_UnknownError;

                result.Error = message;
            }
            finally
            {
                // Running in finally counts every reference, including failed and skipped ones.
                // The lock serialises the parallel workers.
                using (this.Lock())
                {
                    _numComplete++;
                }
            }

            return result;
        }

        private static bool ResourceHasInvalidInheritedConnection(Resource resource) =>
            IfIsUtils.IfIs<IRequiresACubeConnection>(resource,
                r => r.Connection is IInheritedCubeConnectionInfo && !r.Connection.CanQuery());

        public Progress CurrentProgress => new Progress
        {
            PercentComplete = _references.Count == 0 ? 0 : (100 * _numComplete) / _references.Count,
            Message = ImportResourceText.Message_ValidateResourcesProgress.FormatWith(_numComplete + 1, _references.Count)
        };

        /// <summary>
        /// Query failures become error text instead of escaping. LocalizedException contributes its
        /// AdvancedErrorMessage, and any other exception contributes its Message.
        /// </summary>
        private static string ValidateQuery(Resource resource)
        {
            try
            {
                return DiagnoseMessage(resource);
            }
            catch (LocalizedException lex)
            {
                return lex.AdvancedErrorMessage;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        private static string ValidateResourceReferences(Resource resource)
        {
            // Stops at the first missing or unusable reference and returns a message naming it.
            // Returns null when all references pass or there are none.
            foreach (var reference in resource.GetPersistedReferences(false))
            {
                reference.RefreshFromPersistence();
                if (!reference.ResourceExists)
                {
                    return ImportResourceText.ResourceCannotBeFound.FormatWith(reference.Name?.Value);
                }

                if (!reference.IsUsable)
                {
                    return ImportResourceText.CannotViewResource.FormatWith(reference.Name?.Value);
                }
            }

            return null;
        }

        private static bool SkipResource(bool skipNonQueryableConnection, Resource resource)
        {
            if (!skipNonQueryableConnection)
            {
                return false;
            }

            // Skipping applies only when the caller asked for it and the resource's connection
            // cannot query.
            return IfIsUtils.IfIs<IRequiresACubeConnection>(resource, r => !r.Connection.CanQuery());
        }

        private static string DiagnoseMessage(Resource resource)
        {
            // A resource that is not diagnosable counts as having no query error, because the
            // caller turns the empty string into null.
            if (resource is not IDiagnosable diagnosableResource)
            {
                return string.Empty;
            }

            var diagnoses = diagnosableResource.DiagnoseForValidation(new QueryDiagnosisContainerFactory()).ToArray();
            // Only the first diagnosis's advanced message is reported.
            return diagnoses.Any() ? diagnoses.First().AdvancedMessage : string.Empty;
        }
    }
}
