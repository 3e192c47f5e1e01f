/*
 * An empty serializable subclass of Folder, registered with its own resource type info and marked
 * obsolete.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Resources.TypeInfo;
using System;

namespace ObmeDor.UI.Resources;

[Serializable]
[ResourceTypeInfo(typeof(ModelFolderTypeInfo))]
[Obsolete("Still exists so that existing model folders will be converted to folders via a resource upgrade")]
public class ModelFolder : Folder
{
}
