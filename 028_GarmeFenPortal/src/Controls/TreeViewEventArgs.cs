/*
 * Carries the string id of the clicked tree node to NodeClick handlers.
 */
using System;

namespace GarmeFen.Portal.Controls;

public class TreeViewEventArgs : EventArgs
{
    public string NodeId { get; set; }
}
