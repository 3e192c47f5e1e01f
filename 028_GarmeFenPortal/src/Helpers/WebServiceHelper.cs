/*
 * Gives web service calls access to the ASP.NET session and to a per-session async reader/writer
 * lock. When the pipeline has not attached a session, AcquireSession attaches one by reading the
 * session id from the request and fetching the stored session data; it throws
 * SessionNotInitializedException if none exists. The lock is created lazily and stored in the
 * session itself, so all requests of one session share it. Each acquisition is logged together
 * with the request path, and callers release the lock by disposing the returned handle.
 */
using System;
using System.Web.Services;
using System.Web.SessionState;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using Microsoft.AspNet.SignalR;
using Nito.AsyncEx;
using Serilog;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Helpers
{
    public static class WebServiceHelper
    {
        /// <summary>
        /// A process-wide mutex used only to create each session's lock once.
        /// </summary>
        private static readonly object Lock = new object();

        /// <summary>
        /// AcquireSession must run first, because the lock lives in Session, which may be null
        /// until then.
        /// </summary>
        public static IDisposable AcquireSessionWriteLock()
        {
            AcquireSession();
            return SessionWriteLock();
        }

        public static IDisposable AcquireSessionReadLock()
        {
            AcquireSession();
            return SessionReadLock();
        }

        private static IDisposable SessionReadLock()
        {
            var logger = Logger(System.Web.HttpContext.Current);
            var sessionId = System.Web.HttpContext.Current.Session.SessionID;
            try
            {
                var readLock = SessionReaderWriterLock.ReaderLock();
                logger.Verbose("Obtained Read lock on session {SessionId} for web service", sessionId);
                return readLock;
            }
            catch (Exception ex)
            {
                logger.Warning(ex, "Error obtaining Read lock on session {SessionId} for web service", sessionId);
                // Logs the failure and rethrows it, so the caller still sees the original
                // exception.
                throw;
            }
        }

        public static IDisposable SessionWriteLock()
        {
            var logger = Logger(System.Web.HttpContext.Current);
            var sessionId = System.Web.HttpContext.Current.Session.SessionID;
            try
            {
                var writeLock = SessionReaderWriterLock.WriterLock();
                logger.Verbose("Obtained Write lock on session {SessionId} for web service", sessionId);
                return writeLock;
            }
            catch (Exception ex)
            {
                logger.Warning(ex, "Error obtaining Write lock on session {SessionId} for web service", sessionId);
                throw;
            }
        }

        private static ILogger Logger(System.Web.HttpContext context)
        {
            return 
            Log.ForContext("RequestUrl",
                context.Request.Url.GetLeftPart(UriPartial.Path));
        }

        private const string SessionReaderWriterLockKey = "SessionReaderWriterLockKey";

        private static AsyncReaderWriterLock SessionReaderWriterLock
        {
            get
            {
                // Double-checked creation: without the lock, two concurrent requests on one
                // session could each store their own lock and then fail to exclude each other.
                if (System.Web.HttpContext.Current.Session[SessionReaderWriterLockKey] == null)
                {
                    using (PelvazoLock.Lock(Lock))
                    {
                        var session = System.Web.HttpContext.Current.Session;
                        if (session[SessionReaderWriterLockKey] == null)
                            session[SessionReaderWriterLockKey] = new AsyncReaderWriterLock();
                    }
                }
                return (AsyncReaderWriterLock)System.Web.HttpContext.Current.Session[SessionReaderWriterLockKey];
            }
        }

        public static void AcquireSession()
        {
            //if the session is already available, we don't need to do anything
            if (System.Web.HttpContext.Current.Session != null)
                return;

            //get the session id
            var sessionIdManager = new SessionIDManager();
            // SessionIDManager reads the id from the request, from the cookie or a cookieless URL,
            // depending on configuration.
            string sessionId = sessionIdManager.GetSessionID(System.Web.HttpContext.Current);

            var session = PelvazoSessionStateProvider.FetchSession(sessionId);
            if(session == null)
            {
                Log.Debug("Session {SessionId} not initialized", sessionId);
                throw new SessionNotInitializedException();
            }

            SetCurrentSession(sessionId, session);
        }

        private static void SetCurrentSession(string sessionId, SessionStateStoreData session)
        {
            // Wraps the fetched items in an in-process session container marked as not new, then
            // installs it on the current context so later reads of HttpContext.Current.Session see
            // it.
            var sessionStateContainer =
                new HttpSessionStateContainer(sessionId,
                    session.Items,
                    session.StaticObjects,
                    TimeSpan.FromDays(1).Milliseconds,
                    false, //is newsession
                    System.Web.HttpCookieMode.AutoDetect,
                    SessionStateMode.InProc,
                    true);

            SessionStateUtility.AddHttpSessionStateToContext(System.Web.HttpContext.Current, sessionStateContainer);
        }
    }

    /// <summary>
    /// Thrown when the session store holds no session for the request's session id.
    /// </summary>
    public class SessionNotInitializedException : Exception
    {
    }
}
