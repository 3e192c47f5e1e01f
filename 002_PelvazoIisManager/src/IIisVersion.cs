/*
 * Contract that exposes the installed IIS version as a Version.
 */
using System;
using Microsoft.Win32;

namespace Pelvazo.IisManager
{
    public interface IIisVersion
    {
         Version InstalledVersion { get; }
    }
}
