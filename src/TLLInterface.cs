using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using TreeksLicensingLibrary;

public class TLLInterface
{
	// Public RSA key used to verify licenses
	private const string MyPublicKey = "<RSAKeyValue><Modulus>1c9EDaZ0OEUxc1/M6zyX3/mDNLGdkUwtsxAjouiDUnQy0UwmkaOE/nqvUHAR6NyimHdeXOX5nx88RCsUhkYDUmyWhbTb9GCrU67xJ7KgPv5ZEhGz/i821cRJzJozWZ+5KrF2UR/6pRABYjBJU/KkCN2wSyzRci3uqHIuEU/NBP8Whdjglba1rYa+JIRTQBrgXnpXAj+iVbsnHXjlsTM7PGvXhZ2hmzpbhueDUU4yfIKhWXd1JMeYZWiCjRDiLd+zWwROfW4E1Tq1N4xa6zCBQ3FFN4OJWU5mOgVZx2kSs92CxHVbmtk07E+UdZrcQ7fkvGjFXRVRC0KScpUPRKdwxX/XjBJwrQ0SpGfQT14UvOPw0msltQHQSyetcTo3BsA6LS1H5jMB6gvAIju8P0zJY++qI8nkCTfqIUsBpQiulkmVo9KpryQnlq97swKTsz3kubeznnyLomuRwykFb4/ItIZerKViPBCNUIk5uch2dnWBF8Bx03+XoK53pgFZNI2/rP2sQzn4eJngiGNxRVzRk737uhI8y40nlYalRa4Wizksiz1acun6cDBefBPwzLZZhoEfvmRVMRgH+bEZMDWzEBY3xrnOFwZ41Mr4W3eNrZivgRYRnze76i7QqmxAFECGJlI/1ZD98IqTYVkKeWznzTf9LgRSy8x7V4Y06gY0wP8=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
	private const string MyLicenseXML = "<License xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <ProductName>Treek's Licensing Library</ProductName>\r\n  <OwnerName>Sample Owner</OwnerName>\r\n  <SerialNumber>XXXXX-XXXXX-XXXXX-XXXXX-XXXXX</SerialNumber>\r\n  <ExpirationDate>0001-01-01T00:00:00</ExpirationDate>\r\n  <ExpirationCheckOnlineOnly>false</ExpirationCheckOnlineOnly>\r\n  <Restrictions>Single developer license</Restrictions>\r\n  <HardwareID />\r\n  <LicenseInfo1 />\r\n  <LicenseInfo2 />\r\n  <LicenseInfo3 />\r\n<Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\"><SignedInfo><CanonicalizationMethod Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /><SignatureMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#rsa-sha1\" /><Reference URI=\"\"><Transforms><Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /><Transform Algorithm=\"http://www.w3.org/2000/09/xmldsig#enveloped-signature\" /></Transforms><DigestMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#sha1\" /><DigestValue>AvfgWh8WyPgmWsMbHm2v6+WvQu0=</DigestValue></Reference></SignedInfo><SignatureValue>I0jAUH00W7r6ctjduCpvtJ99V5T7RGVnI0H5MiGDmpwAOJ+MoHaBVXL/984M0BUJDihE5GCf+53vKfhHHrYH1ASfON88V5uNY9EjxcbPRGTiyN9usqKMQU3qmTG2iE/J+n7B/mRbEfzfAtCF5UpzmW3Dzrook3SIiEQ821T/8ohoV3CMlCWUQXxT6b6ooIYBcNyjRDAZja0iy8WV9EMYy5zsRuPBhgUJNktdCTHAruQHjQhAdrWy7y4tjzpugnoYtEljWmxAXJYd6pI0z3qlaLlBITWEY16TeDzCGcQCBmuWihLclFNo/jqPHFslw4H15VxOFXV+rErQ90K7UpvEXoB3hhMqvNlphuq6ICtEFaCyk1zIpUDGmkfYSDZ58DYzB0QQQfHf8roERZhrQAvLhASbxhGp2pWKqIU5ZAQs4fQ2lJR4i6DnaiXx5gbu8gB1yM8zwsq9dkkEtzrqntLShghgp7Skv1nkFRU5riLkS7GtX/jlTJ0mCDEiOyPzJuC5osBVEKHJyG2ikiDUUtqvREq8EUePCxkb/tmbc6WVldT8hZZZeYAr5/aqQbC5zp80r6KQFGtQML5cZc+fVDcHO6JdDKP0wnQjx9zExZZBEddHxdVXAyD5WJy/fAE/wP9RQk5ZncwZVjztUeDBrBiv8mab7/CxncpdgPwqhCCNKec=</SignatureValue></Signature></License>";

	// REST API base url, from the LicensingApiUrl setting in App.config
	private static readonly string strAPIUrl = System.Configuration.ConfigurationManager.AppSettings["LicensingApiUrl"];

	// The following constants are used in a Rijndael 256 bit encryption.

	private const int intProductID = 37;
	private const string strEncPw = "YOUR_ENCRYPTION_PASSWORD";	 	// any string password to encode this app's license key		
	private const string strEncIV = "YOUR_IV_16_CHARS";						// string - must be 16 chars long
	private const string strEncSalt = "YOUR_ENCRYPTION_SALT";	// any string
	private const int intEncIterations = 60000;								// any number

	private LicenseVerification verification = new LicenseVerification(MyPublicKey);
	private License objLicense = null;

    private int[] intProductIDs = new int[] { 37, 38, 43 };

    public TLLInterface()
	{
		// Sets the developer license before the first verification call below.
		SetLicenseInformation();

		string strError = "";
		// The result is discarded; a valid stored license still fills objLicense as a side effect.
		bool bValid = IsLicenseValid(ref strError);		// executes code in the licensing library to warm up its code
	}

	/// <summary>
	/// Holds whatever the last VerifyLicenseXML call in IsLicenseValid or Register produced; stays
	/// null when none has run, as when the integrity check fails or no key file exists.
	/// </summary>
	public License MyLicense
	{
		get { return objLicense; }
		set { }
	}

	/// <summary>
	/// Before calling IsLicenseValid, the program should have called Register (after prompting the user for a license file)
	/// You can also call Register manually
	/// </summary>
	public bool IsLicenseValid(ref string ErrorMessage)
	{
		string strAppPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
		// Same file name as in Register; the two paths must stay in step.
		string strKeyFile = strAppPath + "\\registration_msg_viewer.key";

		// The integrity check runs before the key file is read, so a hash mismatch is reported
		// even when no license was ever registered.
		if (ValidateLicensingLibrary() == true)
		{
			if (File.Exists(strKeyFile) == true)
			{
				string cipher = File.ReadAllText(strKeyFile);

				// Password, salt, key size, iterations, IV and hash name must match the
				// EncryptString256Bit call in Register exactly, or key files written earlier no
				// longer decrypt. A read or decrypt exception is not caught here and reaches the
				// caller, the constructor included.
				string xml = Rijndael256.DecryptString256Bit(cipher, strEncPw, strEncSalt, 256, intEncIterations, strEncIV, "SHA1");

				// Verify the license using our packaged RSA public key

				if (verification.VerifyLicenseXML(xml, out ErrorMessage, out objLicense) == true)
					return true;
				else
					return false;
			}
			else
			{
				ErrorMessage = "License file not present.";
				return false;
			}
		}
		else
		{
			ErrorMessage = "Library integrity check failed.";
			return false;
		}
	}

	public string GetActualHardwareID()
	{
		return HardwareID.ActualHardwareID;
	}

	/// <summary>
	/// Checks if the TreeksLicensingLibrary has been tampered.  (some crackers try to change the code so it always validates any key)
	/// To prevent this edit of the library, we check the SHA1 code of the TreeksLicensingLibrary.dll
	/// </summary>
	/// <returns>return true if valid</returns>
	private bool ValidateLicensingLibrary()
	{
		SHA1 objSHA1 = new SHA1();
		string strDLLPath = LibraryDLLPath();

		string strDLL7zHash = objSHA1.hashOfFile(strDLLPath);

        // Lowercase hex SHA-1 of the library DLL beside the application; it has to be recomputed
        // whenever that DLL is rebuilt or replaced, or every check ends with the integrity
        // message.
        string strReferenceHash = "7e4b6c0c073853205dbb92bf0798e977a36dbf75";

        if (strReferenceHash == strDLL7zHash)
			return true;
		else
		{
			// Possible the TreeksLicensingLibrary.dll was tampered.
			return false;
		}
	}



	private void SetLicenseInformation()
	{
		DeveloperLicense.LicenseXML = MyLicenseXML;		// license file - will validate with public key 
	}

	/// <summary>
	/// Returns the full file path and file name to the TreeksLicensingLibrary.dll file
	/// (currently assumes the library is located in the same directory as the application)
	/// </summary>
	/// <returns></returns>
	private string LibraryDLLPath()
	{
		// Directory of the assembly containing this class, where the licensing DLL is expected
		// too.
		string strPathName = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

		// GetDirectoryName drops the trailing separator except for a drive root such as C:\, hence
		// the conditional append.
		if (strPathName.EndsWith(@"\") == false)
			strPathName += @"\";

		string strDLLName = strPathName + "TreeksLicensingLibrary.dll";

		return strDLLName;
	}

	/// <param name="strLicense">The license.key in string format</param>
	public string Register(string strLicense)
	{
		try
		{
			string ErrorMessage = "";
			// Only a license that passes verification is encrypted and stored; on failure the
			// error text is returned and the key file is left as it was.
			bool res = verification.VerifyLicenseXML(strLicense, out ErrorMessage, out objLicense);
			if (res)
			{
				// Encrypt the license xml so the user can't simply replace the license file or edit it...
				string strAppPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				string strKeyFile = strAppPath + "\\registration_msg_viewer.key";
				string cipher = Rijndael256.EncryptString256Bit(strLicense, strEncPw, strEncSalt, 256, intEncIterations, strEncIV, "SHA1");
				// Overwrites any earlier key file for this user.
				System.IO.File.WriteAllText(strKeyFile, cipher);
				return "OK";
			}
			return ErrorMessage;
		}
		catch (Exception ex)
		{
			// Exceptions become their message, so callers always get a string and treat anything
			// but "OK" as failure.
			return ex.Message;
		}
	}


	/// <summary>
	/// Requests a trial license for this computer
	/// 
	/// Returns "OK" if success
	/// Returns error starting with "error|" if failure
	/// </summary>
	public string ActivateTrial()
	{
		string strCommands = "qt=activate-trial&hwid=" + HardwareID.ActualHardwareID +
			"&productid=" + intProductID;

		string strResult = MakePostRequest(strAPIUrl, strCommands, "error|");

		// An "error|" reply fails verification in Register, so the raw reply, not Register's
		// message, goes back to the caller.
		if (Register(strResult) == "OK")
			return "OK";
		else
			return strResult;
	}

    public string ActivateHWID()
    {
        // Tries each product id in order and stops at the first reply that registers; the
        // individual server errors are dropped in favor of one generic message.
        foreach (int productID in intProductIDs)
        {
            string strCommands = "qt=activate-hwid&hwid=" + HardwareID.ActualHardwareID +
                "&productid=" + productID;

            string strResult = MakePostRequest(strAPIUrl, strCommands, "error|");

            if (Register(strResult) == "OK")
                return "OK";
        }
        return "Activation failed";
    }

	public string ActivateSerial(string serial)
	{
		string strCommands = "qt=activate-serial&hwid=" + HardwareID.ActualHardwareID +
			"&serial=" + Uri.EscapeDataString(serial ?? "");

		string strResult = MakePostRequest(strAPIUrl, strCommands, "error|");

		if (Register(strResult) == "OK")
			return "OK";
		else
			return strResult;
	}


	

	/// <summary>
	/// Never throws: network, HTTP status and stream failures come back as errorprefix followed by
	/// the exception message, so callers can tell an error from a server reply only by that prefix.
	/// </summary>
	private string MakePostRequest(string url, string postData, string errorprefix = "")
	{
		try
		{
			var request = WebRequest.Create(url);
			request.Method = "POST";
			byte[] postBytes = Encoding.UTF8.GetBytes(postData);
			request.ContentType = "application/x-www-form-urlencoded";
			// ContentLength is the UTF-8 byte count, not the character count, and is set before
			// the request stream is opened.
			request.ContentLength = postBytes.Length;

			Stream requestStream = request.GetRequestStream();
			requestStream.Write(postBytes, 0, postBytes.Length);
			requestStream.Close();

			var response = request.GetResponse();
			requestStream = response.GetResponseStream();

			//Get the response
			var responseReader = new StreamReader(requestStream);
			var responseData = responseReader.ReadToEnd();
			responseReader.Close();

			requestStream.Close();
			response.Close();

			return responseData;
		}
		catch (Exception ex)
		{
			return errorprefix + ex.Message;
		}
	}
}


/// <summary>
/// SHA1 Hash for strings and files
/// </summary>
public class SHA1
{
	/// <summary>
	/// Because this class sits in the global namespace, the name SHA1 binds here ahead of
	/// System.Security.Cryptography.SHA1 from the using directive, so the new SHA1() in
	/// ValidateLicensingLibrary creates this class. Returns a 40-character lowercase hex digest, or
	/// an empty string when the file does not exist, which never equals a reference hash.
	/// </summary>
	public string hashOfFile(string fileToHash)
	{
		FileStream fs1 = null;
		System.Security.Cryptography.SHA1CryptoServiceProvider sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();

		byte[] bits = null;
		string result = "";
		if (File.Exists(fileToHash) == true)
		{
			fs1 = new FileStream(fileToHash, FileMode.Open, FileAccess.Read);
			bits = sha1.ComputeHash(fs1);

			result = this.ByteArrayToString(bits);
		}
		return result;
	}

	public string hashOfString(string stringToHash)
	{
		System.Security.Cryptography.SHA1CryptoServiceProvider sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
		// ASCII encoding turns each non-ASCII character into '?', so strings differing only in
		// such characters hash alike.
		byte[] bIn = Encoding.ASCII.GetBytes(stringToHash);
		byte[] bOut = sha1.ComputeHash(bIn);

		string result = "";

		foreach (byte b in bOut)
			result += b.ToString("x2");

		return result;
	}

	private string ByteArrayToString(byte[] arrInput)
	{
		int i;
		StringBuilder sOutput = new StringBuilder(arrInput.Length * 2);
		for (i = 0; i <= arrInput.Length - 1; i++)
		{
			sOutput.Append(arrInput[i].ToString("X2"));
		}
		// Lowercased so the result compares equal to the lowercase reference hash.
		return sOutput.ToString().ToLower();
	}
}
