/*
 * Declares a lookup of the model id for a cube connection, which may return null.
 */
using GarmeFen.Core.Resources.DataSources;
using System;

namespace Pelvazo.Query;

public interface ICubeToModelLocator
{
   Guid?     GetModelId(ICubeConnectionInfo cubeConnectionInfo);
}
