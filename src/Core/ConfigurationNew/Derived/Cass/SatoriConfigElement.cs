using System.Configuration;

namespace Welririx.Core.ConfigurationNew.Derived.Cass
{
    /// <summary>
    /// The Satori settings, one appSettings key per property in the host's .config file; a
    /// missing key reads as null.
    /// </summary>
    public class SatoriConfigElement
    {
        public string Country
        {
            get { return ConfigurationManager.AppSettings["Country"]; }
        }

        public string MoveServer
        {
            get { return ConfigurationManager.AppSettings["MoveServer"]; }
        }

        public string ListName
        {
            get { return ConfigurationManager.AppSettings["ListName"]; }
        }

        public string TemplateName
        {
            get { return ConfigurationManager.AppSettings["TemplateName"]; }
        }

        public string CustomerId
        {
            get { return ConfigurationManager.AppSettings["CustomerId"]; }
        }

        public string CustomerPassword
        {
            get { return ConfigurationManager.AppSettings["CustomerPassword"]; }
        }
    }
}
