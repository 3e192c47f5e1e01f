/*
 * Stores copied query parts in the current user's session under one key. Each copy or clear writes
 * through the private Operation setter, then sends QueryClipboardChangedEvent to the client.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.ClientMessaging;

namespace GarmeFen.Portal.Controls;

/// <summary>
/// Registered as one shared instance, so clipboard state lives in the session rather than in fields
/// and each session gets its own clipboard.
/// </summary>
[SingleInstance(As = [typeof(IQueryClipboardService), ])]
public class QueryClipboardService : IQueryClipboardService
{
   IRequestContext _request;
   ISessionMessageSender _messageSender;
   const string ClipboardKey = "QueryClipboard";

   public QueryClipboardService(IRequestContext request, ISessionMessageSender messageSender) 
   { 
      _request = request;
      _messageSender = messageSender;
   }

   public void CopyQueryParts(IMdxQuery sourceQuery, IReadOnlyCollection<IQueryPart> queryParts)
   {
      Operation = QueryClipboardOperation.Copy(sourceQuery, queryParts);
      _messageSender.SendEvent((IClientEvent)new QueryClipboardChangedEvent());
   }

   public void Clear()
   {
      Operation = null;
      _messageSender.SendEvent((IClientEvent)new QueryClipboardChangedEvent());
   }
   
   public QueryClipboardOperation? Operation
   {
      get
      {
         // Yields null when there is no available request, no session, or the stored value is not
         // a QueryClipboardOperation.
         return !_request.IsAvailable ? null : _request.Session?[ClipboardKey] as QueryClipboardOperation;
      }
      private set
      {
         var request = _request;
         // With no available request or session the write is silently dropped, but callers still
         // send the change event.
         if (request is { IsAvailable: true, Session: {} session })
            _request.Session[ClipboardKey] = value;
      }
   } 
}
