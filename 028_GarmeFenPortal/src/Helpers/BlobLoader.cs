/*
 * Resolves a blob by id from the context a request supplies. It tries three sources in order. The
 * first is a resource reached through a session state-pocket key or an embedded-in resource id.
 * The second is a resource reached through the state pocket or a stored view state. The last is a
 * direct read by id from the user resource service. Each source gives null when it finds nothing,
 * so LoadBlob falls through to the next. Historical blobs come from the history repository
 * instead, read for the current user.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Resources.History;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Blobs;
using GarmeFen.Portal.Modules;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Helpers
{
   public class BlobLoader : IBlobLoader
   {
      private readonly IViewStateRepository _viewStateRepository;
      private readonly IUserResourceService _resourceService;
      private readonly ResourceHistoryRepository _history;
      private readonly IUserProvider _user;

      public BlobLoader(IViewStateRepository viewStateRepository, IUserResourceService resourceService, ResourceHistoryRepository history, IUserProvider user)
      {
         _viewStateRepository = viewStateRepository;
         _resourceService = resourceService;
         _history = history;
         _user = user;
      }

      /// <summary>
      /// The first non-null result wins. The last fallback casts with as, so a resource that exists
      /// but is not a Blob yields null rather than an exception.
      /// </summary>
      public Blob LoadBlob(Guid blobId, [CanBeNull] string statePocketKey, [CanBeNull] string viewStateKey, [CanBeNull] string embeddedInKey)
      {
         return BlobFromEmbeddedInResource(blobId, statePocketKey, embeddedInKey)
            ?? BlobFromReferringResource(blobId, statePocketKey, viewStateKey)
            ?? _resourceService.GetResourceForRead(blobId) as Blob;
      }

      private Blob BlobFromEmbeddedInResource(Guid blobId, [CanBeNull] string statePocketKey, [CanBeNull] string embeddedInKey)
      {
         var resource = ResourceFromStatePocket(statePocketKey)
            ?? ResourceFromEmbeddedInKey(embeddedInKey);

         if (resource == null)
            return null;

         // An empty blobId asks for the context resource itself, but only when that resource is a
         // blob.
         if (resource is Blob blob && blobId == Guid.Empty)
            return blob;

         // Otherwise the blob is sought among the resource's embedded references (argument true)
         // and returned in its writable form.
         return resource.GetEmbeddedReferences(true).FirstOrDefault(r => r.Id == blobId)?.ResourceForWrite as Blob;
      }

      private Blob BlobFromReferringResource(Guid blobId, [CanBeNull] string statePocketKey, [CanBeNull] string viewStateKey)
      {
         var resource = ResourceFromStatePocket(statePocketKey)
            ?? ResourceFromViewState(viewStateKey);

         if (resource == null)
            return null;

         // The context resource is returned only when its own id matches. Otherwise its persisted
         // references (argument false) are searched and the readable form is returned.
         if (resource is Blob blob && blob.Id == blobId)
            return blob;

         return resource.GetPersistedReferences(false).FirstOrDefault(r => r.Id == blobId)?.ResourceForRead as Blob;
      }

      private Resource ResourceFromViewState(string viewStateKey)
      {
         var viewState = viewStateKey.Safe(_viewStateRepository.Load) as IResourceViewState;
         return viewState?.Resource;
      }

      private Resource ResourceFromEmbeddedInKey(string embeddedInKey)
      {
         // The key is parsed with the Guid constructor, which throws on a string that is not a
         // valid Guid.
         return embeddedInKey.Safe(key => _resourceService.GetResourceForRead(new Guid(key)));
      }

      private static Resource ResourceFromStatePocket(string statePocketKey)
      {
         return statePocketKey.Safe(ResourceSessionExtensions.GetResourceReferenceFromSession)?.ResourceForRead;
      }

      public Blob LoadHistoricalBlob(Guid blobId, DateTimeOffset asAt)
      {
         // Reads the blob's state as it was at asAt, with the current user passed to the history
         // repository.
         return _history.GetResourceAt<Blob>(blobId, asAt, _user.User);
      }
   }
}
