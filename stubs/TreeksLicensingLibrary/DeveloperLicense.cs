// Stand-in for the DeveloperLicense class of the outside TreeksLicensingLibrary: holds the developer licence XML it is given.
namespace TreeksLicensingLibrary
{
    public static class DeveloperLicense
    {
        public static string LicenseXML { get; set; }
    }
}
