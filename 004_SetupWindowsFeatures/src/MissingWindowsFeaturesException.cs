/*
 * Exception naming the required features the system does not offer, joined with bare commas, e.g.
 * "IIS-WebSockets,IIS-ApplicationInit", and placed into a resource message format.
 */
using System;
using System.Collections.Generic;

namespace Setup.WindowsFeatures
{
    public class MissingWindowsFeaturesException : Exception
    {
        public MissingWindowsFeaturesException(IEnumerable<string> featureNames)
            : base(string.Format(WindowsFeaturesText.Message_MissingWindowsFeatures, string.Join(",", featureNames)))
        {
        }
    }
}
