// Stand-in for the License class of the outside TreeksLicensingLibrary: only the fields the checks and the program read.
using System;
using System.Xml.Serialization;

namespace TreeksLicensingLibrary
{
    [XmlRoot("License")]
    public class License
    {
        public DateTime ExpirationDate { get; set; }

        public string Restrictions { get; set; }

        public string HardwareID { get; set; }
    }
}
