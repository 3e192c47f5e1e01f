/*
 * Runs a call and rethrows any exception other than a WampException as a WampException with error
 * URI "wamp.pelvazo_error", so the failure can travel to a remote caller. Its details carry the
 * message, type name and stack trace, the properties of types that opt in, and a JSON list
 * covering the chain of inner exceptions. The convenience overloads all reach the generic overload
 * that takes a CancellationToken, and enumerable results are turned into a list inside the wrapped
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using WampSharp.V2.Core.Contracts;
using Pelvazo.Collections;
using Pelvazo.Wamp.Dto;

namespace Pelvazo.Wamp
{
	public class SerializingExceptionHandler : ISerializingExceptionHandler
	{
		public async Task<TOut> SerializeExceptions<TOut>(Func<CancellationToken, Task<TOut>> call, CancellationToken cancellationToken)
		{
			try
			{
				return await call(cancellationToken).ConfigureAwait(false);
			}
			catch (Exception ex) when(!(ex is WampException))
			{
				throw WrapExceptionForSerialization(ex);
			}
		}

		/// <summary>
		/// The lambda returns a plain Task, so this binds to the extension overload, which wraps
		/// the call in a Task&lt;int&gt; returning zero.
		/// </summary>
		public Task SerializeExceptions(Func<Task> action) =>
			this.SerializeExceptions(_ => action(), CancellationToken.None);
		
		/// <summary>
		/// Called through the extension class to select the enumerable overload, which lists the
		/// results inside the wrapped call so that errors raised while enumerating are wrapped too.
		/// </summary>
		public Task<IEnumerable<TOut>> SerializeExceptions<TOut>(Func<Task<IEnumerable<TOut>>> action) =>
			SerializingExceptionHandlerExtensions.SerializeExceptions(this, _ => action(), CancellationToken.None);

		public Task<TOut> SerializeExceptions<TOut>(Func<Task<TOut>> action) =>
			this.SerializeExceptions(_ => action(), CancellationToken.None);
		

		private static WampException WrapExceptionForSerialization(Exception ex)
		{
			return new WampException(new Dictionary<string, object>
				{
					{ "ExceptionStackTrace", ex.StackTrace },
					{ "ExceptionMessage", ex.Message },
					{ "ExceptionType", ex.GetType().FullName },
					{ "ExceptionProperties", GetSerializableExceptionProperties(ex) },
					{ "AllExceptions", SerializeDetails(GetExceptionDetails(ex)) }
				},
				"wamp.pelvazo_error",
				null,
				null,
				ex.Message,
				ex);
		}

		private static string SerializeDetails(IEnumerable<ExceptionDetails> exceptionDetails) => 
			JsonConvert.SerializeObject(exceptionDetails);

		private static IEnumerable<ExceptionDetails> GetExceptionDetails(Exception exception)
		{
			// PelvazoWampException entries are skipped, and a DeserializedException is reported
			// with the original type name and message it records.
			return exception.Iterate(x => x.InnerException)
				.Where(ex => !(ex is PelvazoWampException))
				.Select(ex => ex is DeserializedException dex
					? ToDetails(dex)
					: ToDetails(ex));
		}

		private static ExceptionDetails ToDetails(DeserializedException ex)
		{
			return new ExceptionDetails
			{
				TypeName = ex.OriginalTypeFullName,
				Message = ex.OriginalMessage,
				StackTrace = ex.StackTrace,
				Properties = ex.Properties
			};
		}

		private static ExceptionDetails ToDetails(Exception ex)
		{
			return new ExceptionDetails
			{
				TypeName = ex.GetType().FullName,
				Message = ex.Message,
				StackTrace = ex.StackTrace,
				Properties = GetSerializableExceptionProperties(ex)
			};
		}
		
		private static IDictionary<string, string> GetSerializableExceptionProperties(Exception ex)
		{
			var type = ex.GetType();
			// GetCustomAttributes(false) ignores inherited attributes, so the attribute must be on
			// the exception's own type.
			if (type.GetCustomAttributes(false).None(a => a is SerializablePropertiesAttribute))
			{
				return new Dictionary<string, string>();
			}
			// Only public instance properties declared on that type are included, not Message or
			// StackTrace from Exception; each value becomes a JSON string, so a Code property of 5
			// maps to "Code" → "5".
			return type.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance| BindingFlags.Public)
				.ToDictionary(p => p.Name, p => JsonConvert.SerializeObject(p.GetValue(ex)));
		}
	}
	
	public static class SerializingExceptionHandlerExtensions
	{
		public static async Task SerializeExceptions(this ISerializingExceptionHandler handler, Func<CancellationToken, Task> call, CancellationToken cancellationToken)
		{
			await handler.SerializeExceptions(async ct =>
			{
				await call(ct).ConfigureAwait(false);
				return 0;
			}, cancellationToken).ConfigureAwait(false);
		}
	
		public static Task<IEnumerable<T>> SerializeExceptions<T>(this ISerializingExceptionHandler handler, Func<CancellationToken, Task<IEnumerable<T>>> getEnumerator, CancellationToken cancellationToken)
		{
			// ToList runs inside the handler, so exceptions raised during enumeration are wrapped
			// as well.
			return handler.SerializeExceptions<IEnumerable<T>>(async ct => (await getEnumerator(ct).ConfigureAwait(false)).ToList(), cancellationToken);
		}
	}
}
