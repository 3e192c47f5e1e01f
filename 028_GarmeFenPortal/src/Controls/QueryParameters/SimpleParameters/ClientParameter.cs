/*
 * Abstract base of the editable parameters sent to the client. Each holds the template instance
 * id, field key, caption and description, names its client editor through ClientType, and writes
 * its edited value back through SetValue.
 */
using System;
using Pelvazo.Attributes;
using GarmeFen.Core;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.QueryParameters.SimpleParameters
{
   [AllowLegacyDeserialization]
   [UsedInTypeScript]
   public abstract class ClientParameter
   {
      [ForXmlSerializationOnly]
      protected ClientParameter()
      {
      }

      protected ClientParameter(Guid templateInstanceId, string fieldKey, string caption, string description)
      {
         TemplateInstanceId = templateInstanceId;
         FieldKey = fieldKey;
         Caption = caption;
         Description = description;
      }

      public string FieldKey { get; set; }

      public Guid TemplateInstanceId { get; set; }

      public string Caption { get; set; }

      public string Description { get; set; }

      public abstract string ClientType { get; }

      /// <summary>
      /// Reports the concrete runtime type's assembly-qualified name. The setter ignores incoming
      /// values, so the reported type always comes from the object itself.
      /// </summary>
      public string __type
      {
         get { return GetType().AssemblyQualifiedName; }
         set { }
      }

      public abstract void SetValue(TypedTemplateInstance templateInstance);
   }
}
