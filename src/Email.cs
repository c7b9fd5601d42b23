/*
 * Supplies one mail's sender, topic, body and replies, looked up through the shared textManager by
 * TrescID and wrapped to its MaxLineLength. MailParser takes the first line of the parsed text as
 * the sender, the second as the topic and the rest as the body, and each getter runs it again.
 * Parser fills {0} with KasaZaZamowienie and breaks long lines at the last space before the limit.
 * Unlocked can also become true from a PlayerPrefs flag named after the object, and reset restores
 * the value seen at the first isUnlocked call.
 */
using System;
using UnityEngine;

public class Email : MonoBehaviour
{
	public string TrescID;
	public string PictureName;
	
	public bool Unlocked = true;
	
	public bool isReply;
	public bool isPhoto;
	public int WarunekWyslanychDzbankow;
	public int WarunekSprzedanychDzbankow;
	

	public int KasaZaZamowienie;
	
	public static TextManager textManager; 

	
	/// <summary>
	/// 2 means nothing has been captured yet, while 1 and 0 record whether Unlocked was true or
	/// false at the first isUnlocked call after a reset.
	/// </summary>
	private int unlockedCopy = 2;

	void Start ()
	{
		MaxDlugoscNew = 0;
	}
	
	public void reset()
	{
	
		
		if(unlockedCopy == 1)
		{
			Unlocked = true;
		}
		else if(unlockedCopy == 0)
		{
			Unlocked = false;
		}
		
		unlockedCopy = 2;
	}
	
	public bool isUnlocked()
	{
		if(unlockedCopy == 2)
		{
			if(Unlocked)
			{
				unlockedCopy = 1;
			}
			else
			{
				unlockedCopy = 0;
			}
		}
		
		// A locked mail turns unlocked when PlayerPrefs holds 1 under this object's name.
		if (!Unlocked)
		{
			if (PlayerPrefs.GetInt(transform.name, 0) == 1)
				   Unlocked = true;
			else
			Unlocked = false;
		}

		return Unlocked;
	}
	

	
	public void SaveIt()
	{
		PlayerPrefs.SetString("mail_save",Dzbanek);
		
	}
	public string getTresc()
	{
		MailParser();
		return Tresc;
	}
	public string getFrom()
	{
		MailParser();
		return From;
	}
	
	public string getTopic()
	{
		MailParser();
		return Topic;
	}
	
	
	public string Dzbanek
	{
		get { return GetText("dzbanek"); }
	}
	
	private string From = string.Empty;
	private string Topic = string.Empty;
	private string Tresc = string.Empty;
	
	public string GetText(string file_name)
	{
	
		string foldername = this.gameObject.name;
		
		
		string lang = "English";
		
		
		// The resource path is built from the fixed language, this object's name and the requested
		// file name.
		string textAssetName = "_emails/" + lang + "/" + foldername + "/" + file_name;

		UnityEngine.Object obj = Resources.Load(textAssetName);
		return  (Resources.Load(textAssetName) as TextAsset).text;
	}
	
		
		
	public void MailParser()
	{
		string MailText = textManager.GetStringByID(TrescID);
		
		MailText = Parser(MailText,true);
		
		string[] parts = MailText.Split ('\n');
		From = parts[0];
		Topic = parts[1];
		
		Tresc = string.Empty; 
		for (int i=2;i<parts.Length;i++)
		{
			Tresc = Tresc + parts[i] + '\n';
		}
	}
	
	public string Parser(string TextToParse,bool checkFromTopic)
	{
	
		string NewText = string.Empty;
		int m = 0;
		
		// Both the mail text and the replies pass through here, so a {0} in any of them shows
		// KasaZaZamowienie.
		TextToParse = string.Format(TextToParse,KasaZaZamowienie);
		
		string[] parts = TextToParse.Split ('\n');
		
		foreach(string item in parts)
		{
	
			bool skip = false;
	
			if(item == "http://forum.studio.example" || item == "support@studio.example")
			{
				skip = true;
			}
	
			// With checkFromTopic set, the first two lines, sender and topic, are copied without
			// wrapping.
			if(m<2 && checkFromTopic)
			{
				NewText = NewText + item + '\n';
			}
			else if(item.Length <= textManager.MaxLineLength || skip)
			{
				NewText = NewText + item + '\n';
			} 
			else
			{
				
				string itm = item;
				while (itm.Length > textManager.MaxLineLength)
				{
					
					
					string it = itm.Substring(0, textManager.MaxLineLength);
					
					if(itm[textManager.MaxLineLength] == ' ' || itm[textManager.MaxLineLength] == '\n')
					{
						NewText = NewText + it + '\n';
						
						if(itm[textManager.MaxLineLength] == ' ')
						{
							itm = itm.Substring(textManager.MaxLineLength+1);
						}
						else
						{
							itm = itm.Substring(textManager.MaxLineLength);
						}
					}
					else
					{
						
						// Example with a limit of 10 and the text "hello big world": it is "hello
						// big " and itm[10] is 'w', so the scan finds the space at 9. It emits
						// "hello big" and leaves "world", which is short enough to be added after
						// the loop.
						int chPos;
						for (chPos = (it.Length-1); chPos >= 0; chPos--)
						{
					
							if (it[chPos] == ' ')
							{
	
								NewText = NewText + it.Substring(0, chPos) + '\n';
							
								itm = itm.Substring(chPos+1);
	
								break;
							}
						}
					
						// When the chunk has no space at all, the word is cut hard at the limit.
						if(chPos<0)
						{
							NewText = NewText + it + '\n';
						
							if(itm[textManager.MaxLineLength] == ' ')
							{
								itm = itm.Substring(textManager.MaxLineLength+1);
							}
							else
							{
								itm = itm.Substring(textManager.MaxLineLength);
							}
						}
					}
					
					
					
					
				}
				if(itm.Length > 0)
				{
					NewText = NewText + itm + '\n';
				}
				
			}
			m++;
		}
		
		return NewText; 
	}
	
	public string getOdpowiedz()
	{
		string odpowiedz = textManager.GetStringByID(TrescID+"_POS");
		return Parser(odpowiedz,false);
	}
	public string getOdpowiedzNegatywna()
	{
		string odpowiedz = textManager.GetStringByID(TrescID+"_NEG");
		return Parser(odpowiedz,false);
	}
	
	[HideInInspector]
	public float MaxDlugoscNew=0;
}
