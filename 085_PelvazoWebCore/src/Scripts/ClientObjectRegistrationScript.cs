/*
 * Wraps a client object builder as a script that serializes the built object to JSON and assigns
 * it to a window property named by the builder's id. The object is built once, lazily, on first
 * access to Content.
 */
using Pelvazo.JsonSerialization;
using Pelvazo.Text;
using System;
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Scripts
{
  public class ClientObjectRegistrationScript : IScript
  {
    protected readonly IClientObjectBuilder ClientObjectBuilder;
    private readonly Lazy<object> _clientObject;

    public ClientObjectRegistrationScript(IClientObjectBuilder clientObjectBuilder)
    {
      ClientObjectBuilder = clientObjectBuilder;
      _clientObject = new Lazy<object>(Build);
    }

    private object Build()
    {
      return ClientObjectBuilder.Build();
    }

    public string Id => "ClientObject." + ClientObjectBuilder.Id;

    public virtual string Content
    {
      get
      {
        if (ClientObjectBuilder.OverridesExisting)
        {
          // Builders that override replace the property outright, giving for example
          // window.EnumDefinitions = [...];.
          return "window." + ClientObjectBuilder.Id + " = " + _clientObject.Value.PelvazoToCleanJson() + ";";
        }
        // Otherwise the property is treated as an array, created if absent, and the object is
        // pushed onto it, so several scripts can add to one id.
        return "(window." + ClientObjectBuilder.Id + " || (window." + ClientObjectBuilder.Id + " = [])).push(" + _clientObject.Value.PelvazoToCleanJson() + ");";
      }
    }

    public IEnumerable<string> Dependencies
    {
      // Registration scripts never depend on other scripts; the iterator yields nothing.
      get { yield break; }
    }

    public virtual string Hash() => this.ContentHash();
  }
}
