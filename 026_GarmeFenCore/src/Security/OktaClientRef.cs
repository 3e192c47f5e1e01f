using System.Net.Http;
using System.Threading;
using Okta.Sdk;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// An Okta client shared by reference count: each holder increments it and decrements it when
	/// done; disposing releases the client's HTTP client.
	/// </summary>
	public class OktaClientRef : IOktaClientRef
	{
		private readonly HttpClient _httpClient;
		private int _references = 1;

		public OktaClientRef(IOktaClient client, HttpClient httpClient)
		{
			Client = client;
			_httpClient = httpClient;
		}

		public IOktaClient Client { get; }

		public void IncrementReference() => Interlocked.Increment(ref _references);

		public int DecrementReference() => Interlocked.Decrement(ref _references);

		public void Dispose() => _httpClient.Dispose();
	}
}
