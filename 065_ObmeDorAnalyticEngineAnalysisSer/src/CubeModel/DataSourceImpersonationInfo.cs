/*
 * Holds the identity a data source connects with, built either with the default mode or from an
 * ImpersonationContext.
 */
using System.Xml.Serialization;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    public class DataSourceImpersonationInfo
    {
        [XmlElement("ImpersonationMode")]
        public ImpersonationMode ImpersonationMode { get; set; }

        [XmlElement("Account")]
        public string Account { get; set; }

        [XmlElement("Password")]
        public string Password { get; set; }

        public DataSourceImpersonationInfo()
        {
            ImpersonationMode = ImpersonationMode.Default;
        }

        public DataSourceImpersonationInfo(ImpersonationContext context)
        {
            // Account and Password are filled only when impersonating; otherwise they stay null,
            // the serializer leaves null strings out, and only ImpersonationMode is written.
            if (context.ShouldImpersonate)
            {
                ImpersonationMode = ImpersonationMode.ImpersonateAccount;
                Account = context.UserName;
                Password = context.Password.Value;
            }
            else
            {
                ImpersonationMode = ImpersonationMode.Default;
            }
        }   
    }
}
