/*
 * Disposable web client that adds headers and uploads bytes with a method, returning bytes.
 */
using System;

namespace GarmeFen.Core.Licensing;

public interface IWebClient : IDisposable
{
    void AddHeaders(string name, string value);
    byte[] UploadData(string address, string method, byte[] data);
}
