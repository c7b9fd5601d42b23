/*
 * Keeps the player's unlocked mails as an ordered, comma-terminated list of indices into one of
 * three Email arrays, stored in PlayerPrefs under "UnlockedEmails", with the count under
 * "MailBox_MailsNo". Start picks the array from SaveGame's demo flags and must run before the
 * other methods, which all index mail_box. AddMail appends, InsertAfterCurrentMail inserts after
 * position SaveGame.MaxMail, and getMail turns a list position back into an array entry.
 */
using UnityEngine;

public class MailBox : MonoBehaviour 
{
	public Email[] Mails;
	public Email[] DemoMails;
	public Email[] AppleDemoMails;
	private Email[] mail_box;
	
	public static int MailsNo
	{
		get
		{
			return PlayerPrefs.GetInt("MailBox_MailsNo");
		}
		set
		{
			PlayerPrefs.SetInt("MailBox_MailsNo",value);
		}
	}
	
	public static MailBox instance;
	
	void Start()
	{
		instance = this;
		
		if (SaveGame.instance != null)
		{
			if (SaveGame.instance.Demo)
				mail_box = DemoMails;
			else
				if (SaveGame.instance.AppleDemo)
					mail_box = AppleDemoMails;
				else
					mail_box = Mails;
		}
		
		if (SaveGame.instance != null)
			createMailList();
	}
	
	void createMailList()
	{
		// Seeds the list in array order only when the stored count is zero.
		if (MailsNo == 0)
			for (int i = 0; i < mail_box.Length; i++)
				if (mail_box[i].isUnlocked())
					AddMail(mail_box[i].transform.name);
	}
	
	public int FindMailIndexByName(string aMailName)
	{
		for(int i = 0; i < mail_box.Length; i++)
			if (mail_box[i].transform.name == aMailName)
				return i;
		
		return -1;
	}
	
	public void AddMail(string aMailName)
	{
		int idNo = FindMailIndexByName(aMailName);
		
		if (idNo != -1)
		{
			string mailString = PlayerPrefs.GetString("UnlockedEmails");
			
			// E.g. "0," plus index 3 gives "0,3,"; every entry ends in a comma, which getMail and
			// InsertAfterCurrentMail rely on.
			mailString = mailString + idNo.ToString() + ",";
			PlayerPrefs.SetString("UnlockedEmails", mailString);
		
			MailsNo = MailsNo + 1;
			PlayerPrefs.SetInt(aMailName,1);
			mail_box[idNo].Unlocked = true;
		}
	}
	
	public void InsertAfterCurrentMail(string aMailName)
	{
		int idNo = FindMailIndexByName(aMailName);
		
		if (idNo != -1)
		{
			mail_box[idNo].Unlocked = true;
			string mailString = PlayerPrefs.GetString("UnlockedEmails");
			
			if (mailString != string.Empty)
			{
				int 	commaNo = 0;
				
				for (int i = 0; i < mailString.Length; i++)
					if (mailString[i] == ',')
					{
						// E.g. "0,3,5," with MaxMail 1 inserts after the second comma, giving
						// "0,3,7,5,"; with too few entries nothing is inserted and the count stays
						// the same.
						if (commaNo == SaveGame.MaxMail)
						{
							mailString = mailString.Insert(i + 1, idNo.ToString() + ",");
							
							PlayerPrefs.SetString("UnlockedEmails", mailString);
							MailsNo = MailsNo + 1;
							break;
						}
						
						commaNo++;
					}
			}
		}
	}
	
	public int getMailsNo()
	{
		createMailList(); // if the list is empty, fill it with unlocked mails
		
		return MailsNo;
	}
	
	public Email getMail(int aIndex)
	{
		string mailString = PlayerPrefs.GetString("UnlockedEmails");
		
		if (mailString != string.Empty)
		{
			string 	idValue = string.Empty;
			int 	commaNo = 0;
			
			for (int i = 0; i < mailString.Length; i++)
			{
				if (mailString[i] == ',')
				{
					// E.g. "0,3,5," with aIndex 1 yields idValue "3"; a position past the end
					// leaves aIndex as it was and uses it directly as the array index.
					if (commaNo == aIndex)
					{
						aIndex = int.Parse(idValue);
						break;
					}
					
					idValue = string.Empty;
					commaNo++;
				}
				else
					idValue += mailString[i];
			}
		}
		else
		{
			// An empty list falls back to the first mail.
			aIndex = 0;
		}
		
		return mail_box[aIndex];
	}
	
	public Email getCurrentMail()
	{
		return getMail(SaveGame.MaxMail);
	}
	
	public void UnlockMail(int aIndex)
	{
		mail_box[aIndex].Unlocked = true;
	}
	
	public void ResetAll()
	{
		for(int i =0; i < mail_box.Length; i++)
		{
			mail_box[i].isUnlocked();
			mail_box[i].reset();
		}
	}
}
