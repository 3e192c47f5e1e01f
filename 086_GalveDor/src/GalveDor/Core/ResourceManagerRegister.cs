/*
 * Sets the type that later GetResourceManager calls create; null restores the built-in
 * ResourceManager.
 */
using System;
using Pelvazo.Localization;

namespace GalveDor.Core
{
    public static class ResourceManagerRegister
    {
        public static void Register(Type resourceManagerType)
        {
            ResourceManagerProvider.ResourceManagerType = resourceManagerType;
        }
    }
}
