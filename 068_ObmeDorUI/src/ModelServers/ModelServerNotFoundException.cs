/*
 * Thrown when a cube or warehouse server is requested but no model server is present.
 */
using System;

namespace ObmeDor.UI.ModelServers
{
    public class ModelServerNotFoundException : Exception
    {
    }
}
