/*
 * An exception for a bad web farm setup.
 */
using System;

namespace Pelvazo.Web.Core.WebFarm
{
    public class InvalidWebFarmConfigurationException : Exception
    {
        public InvalidWebFarmConfigurationException(string message) : base(message)
        {
        }
        /// <summary>
        /// The parameterless form supplies a default message that points at the ExternalUrl
        /// setting.
        /// </summary>
        public InvalidWebFarmConfigurationException() : this("Invalid web farm configuration. Please check the ExternalUrl is set correctly.")
        {
        }
    }
}
