// Stand-in for the LicenseVerification class of the outside TreeksLicensingLibrary: checks a signed licence XML against an RSA public key.
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Xml.Serialization;

namespace TreeksLicensingLibrary
{
    public class LicenseVerification
    {
        private readonly RSACryptoServiceProvider publicKey = new RSACryptoServiceProvider();

        public LicenseVerification(string publicKeyXml)
        {
            publicKey.FromXmlString(publicKeyXml);
        }

        public bool VerifyLicenseXML(string xml, out string errorMessage, out License license)
        {
            license = null;

            XmlDocument document = new XmlDocument();
            document.PreserveWhitespace = true;
            try
            {
                document.LoadXml(xml ?? "");
            }
            catch (XmlException)
            {
                errorMessage = "License is not valid XML.";
                return false;
            }

            XmlNodeList signatures = document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (signatures.Count != 1)
            {
                errorMessage = "License is not signed.";
                return false;
            }

            bool signatureValid;
            try
            {
                SignedXml signedXml = new SignedXml(document);
                signedXml.LoadXml((XmlElement)signatures[0]);
                signatureValid = signedXml.CheckSignature(publicKey);
            }
            catch (CryptographicException)
            {
                signatureValid = false;
            }
            if (!signatureValid)
            {
                errorMessage = "License signature is not valid.";
                return false;
            }

            License read;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(License));
                using (XmlNodeReader reader = new XmlNodeReader(document))
                {
                    read = (License)serializer.Deserialize(reader);
                }
            }
            catch (InvalidOperationException)
            {
                errorMessage = "License content could not be read.";
                return false;
            }

            if (read.ExpirationDate != DateTime.MinValue && read.ExpirationDate < DateTime.Now)
            {
                errorMessage = "License has expired.";
                return false;
            }
            if (!string.IsNullOrEmpty(read.HardwareID) && read.HardwareID != HardwareID.ActualHardwareID)
            {
                errorMessage = "License is for another computer.";
                return false;
            }

            errorMessage = "";
            license = read;
            return true;
        }
    }
}
