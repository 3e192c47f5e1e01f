/*
 * Exception type marking an attempt to reorder a member while sorting is active.
 */
using System;

namespace GarmeFen.Resources.CellSets;

public class CannotReorderMemberWhileSortedException: Exception
{
}
