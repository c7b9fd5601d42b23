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
				// The serializer writes UTF-8; a byte-order mark before it is left out of the string.
				profileXmlStr = Encoding.UTF8.GetString(memoryStream.ToArray()).TrimStart('\uFEFF');
			}
		}
		print(profileXmlStr);
		return profileXmlStr;
	}
}
