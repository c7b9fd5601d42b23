using UnityEngine;
using System.Xml.Serialization;
using System.Text;
using System.IO;

public class BugReporter : MonoBehaviour 
{
	
	public string GenerateRaport()
	{
		
		
		Raport raport = new Raport();
		
		string profileXmlStr = string.Empty;
		
		if (raport != null) {
			XmlSerializer xmlSerializer = new XmlSerializer(raport.GetType());
			using (MemoryStream memoryStream = new MemoryStream()) {
				xmlSerializer.Serialize(memoryStream, raport);
				// ASCII encoding turns every non-ASCII character in the XML into '?'.
				profileXmlStr = Encoding.ASCII.GetString(memoryStream.ToArray());
			}
		}
		print(profileXmlStr);
		return profileXmlStr;
	}
}
