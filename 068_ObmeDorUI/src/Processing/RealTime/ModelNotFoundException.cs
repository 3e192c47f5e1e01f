/*
 * Exception whose message names the cube for which no model was found.
 */
using System;

namespace ObmeDor.UI.Processing.RealTime
{
    public class ModelNotFoundException : Exception
    {
        public ModelNotFoundException(string cubeName) : base("Could not find model for " + cubeName)
        {
        }
    }
}
