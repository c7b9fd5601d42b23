/*
 * Holds one day's quest for XML serialization: a day number, message text per language indexed by
 * the integer value of LanguageID, and a link.
 */
using UnityEngine;

[System.Serializable]
public class Quest
{
		public int Day;
		public string[] Messages;	
		public string WebLink;

		public Quest()
		{			
				Messages = new string[11];

				// Slots start empty rather than null, and the seven listed languages then get
				// their enum names as placeholder text.
				for (int i = 0; i != Messages.Length; i++) {
						Messages [i] = string.Empty;
						WebLink = string.Empty;
				}

				Messages [(int)LanguageID.English] = LanguageID.English.ToString();	
				Messages [(int)LanguageID.Polish] = LanguageID.Polish.ToString();
				Messages [(int)LanguageID.French] = LanguageID.French.ToString();
				Messages [(int)LanguageID.German] = LanguageID.German.ToString ();
				Messages [(int)LanguageID.Spanish] = LanguageID.Spanish.ToString();
				Messages [(int)LanguageID.Japanese] = LanguageID.Japanese.ToString();
				Messages [(int)LanguageID.SimplifiedChinese] = LanguageID.SimplifiedChinese.ToString();

		}
}
