/*
 * Holds a completion percentage and a message for progress reporting.
 */
using System;

namespace GarmeFen.Resources
{
  public class Progress
  {
    public int PercentComplete { get; set; }

    public string Message { get; set; }
  }
}
