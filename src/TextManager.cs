using UnityEngine;
using System.IO;

/// <summary>
/// Scene-persistent singleton holding every language table and the fonts and materials for the
/// current language.
/// </summary>
public class TextManager : MonoBehaviour
{
	public string[] locEN;
	public string[] locFR;
	public string[] locIT;
	public string[] locES;
	public string[] locDE;
	public string[] locJP;
	public string[] locCS;
	public string[] locPL;
	public string[] locAR;
	public string[] locIDs;
	public string[] lines;
	public RegionID regionID;
	
	public LanguageID selectedLanguage;
	/// <summary>
	/// Replaced by SelectLanguage with a per-language value.
	/// </summary>
	public int MaxLineLength = 44;
	public GameObject[] guiPaths;
	
	public static TextManager instance = null; // przechowuje instancja obiektu, ktory zostal oznaczony
	/// <summary>
	/// Counts Awake calls; any value above 1 means a duplicate manager came in with a loaded scene.
	/// </summary>
	public static int instanceID = 0; // przechowuje ilosc instancji
		
	Font CS_FONT;
	Font JP_FONT;
	Font AR_FONT;
	Font UN_FONT;// uniwersalny fonT!
		
	Font CS_MAIL_FONT;
	Font JP_MAIL_FONT;

	public Material CS_MAT;
	public Material JP_MAT;
	public Material AR_MAT;
	public Material UN_MAT;// uniwersalny material!

	public Material CS_MAIL_MAT;
	public Material JP_MAIL_MAT;

	public Material CS_MAIL_SCR_MAT;
	public Material JP_MAIL_SCR_MAT;
	public Material AR_SCR_MAT;
	public Material UN_SCR_MAT;

	
	// zmienne jezykowe
	public Slider slider;
	public Flag[] buttonsPics;
	public Material mFadeMaterial;
	public LanguageID systemLanguage;


	
	void  Awake()
	{
		instanceID++; // inkrementuj ilosc instancji
			
		// A duplicate destroys itself, and the first manager goes on serving the new scene.
		if(instanceID > 1) // jezeli juz sa manager, skasuj obecne podejscie
		{
			DestroyImmediate(gameObject);
			Debug.Log("Error:  Already an instance of a manager. Should only be one", this);
			return;
		}
	
		instance = this; // przypisz referencje

		// Arabic and any unlisted system language map to Unknown, which refreshLanguage turns into
		// English.
		switch (Application.systemLanguage)
		{
			case SystemLanguage.English:systemLanguage = LanguageID.English;break;
			case SystemLanguage.French:systemLanguage = LanguageID.French;break;
			case SystemLanguage.Spanish:systemLanguage = LanguageID.Spanish;break;
			case SystemLanguage.German:systemLanguage = LanguageID.German;break;
			case SystemLanguage.Italian:systemLanguage = LanguageID.Italian;break;
			case SystemLanguage.Japanese:systemLanguage = LanguageID.Japanese;break;
			case SystemLanguage.Chinese:systemLanguage = LanguageID.SimplifiedChinese;break;
			case SystemLanguage.Polish:systemLanguage = LanguageID.Polish;break;
			default:systemLanguage = LanguageID.Unknown;break;
		}

		DontDestroyOnLoad (gameObject);
	}
	
	/// <summary>
	/// Loading one script's font clears the others so just one font family stays referenced.
	/// </summary>
	public Font useCS_Font() // jako ze fontow przypisujemy wiele razy nie potrzeba by za kazdym razem go sciagac z resoures
	{
		if (CS_FONT == null)
		{
			CS_FONT			= (Font) Resources.Load ("_localization/CS_FONT", typeof(Font));
			JP_FONT			= null;
			AR_FONT			= null;
			UN_FONT			= null;
		}
		
		return CS_FONT;
	}
	
	public Font useCS_Mail_Font() // jako ze fontow przypisujemy wiele razy nie potrzeba by za kazdym razem go sciagac z resoures
	{
		if (CS_MAIL_FONT == null)
		{
			CS_MAIL_FONT			= (Font) Resources.Load ("_localization/CS_MAIL_FONT", typeof(Font));
			JP_MAIL_FONT			= null;
		}
		
		return CS_MAIL_FONT;
	}
	
	public Font useJP_Font() // jako ze fontow przypisujemy wiele razy nie potrzeba by za kazdym razem go sciagac z resoures
	{
		if (JP_FONT == null)
		{
			JP_FONT			= (Font) Resources.Load ("_localization/JP_FONT", typeof(Font));
			CS_FONT			= null;
			AR_FONT			= null;
			UN_FONT			= null;
		}
		
		return JP_FONT;
	}
		
	/// <summary>
	/// Clears the standard fonts but keeps CS_MAIL_FONT, unlike the other loaders.
	/// </summary>
	public Font useJP_Mail_Font() // jako ze fontow przypisujemy wiele razy nie potrzeba by za kazdym razem go sciagac z resoures
	{
		if (JP_MAIL_FONT == null)
		{
			JP_MAIL_FONT			= (Font) Resources.Load ("_localization/JP_MAIL_FONT", typeof(Font));
			CS_FONT			= null;
			AR_FONT			= null;
			UN_FONT			= null;
		}
		
		return JP_MAIL_FONT;
	}
	
	public Font useAR_Font() // jako ze fontow przypisujemy wiele razy nie potrzeba by za kazdym razem go sciagac z resoures
	{
		if (AR_FONT == null)
		{
			AR_FONT			= (Font) Resources.Load ("_localization/AR_FONT", typeof(Font));
			CS_FONT			= null;
			JP_FONT			= null;
			UN_FONT			= null;
		}
		
		return AR_FONT;
	}
	
	public Font useUN_Font() // jako ze fontow przypisujemy wiele razy nie potrzeba by za kazdym razem go sciagac z resoures
	{
		if (UN_FONT == null)
		{
			UN_FONT			= (Font) Resources.Load ("_localization/UN_FONT", typeof(Font));
			CS_FONT			= null;
			JP_FONT			= null;
			AR_FONT			= null;
		}
		
		return UN_FONT; // zwroc font UNiwersalny!
	}
	
//========================================================================================
	
	// Use this for initialization
	void Start ()
	{
		TextSettings.textManager = this;
			
		Email.textManager = this;
			
		refreshLanguage();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The surviving manager sees the count raised by the duplicate and rebinds to the new
		// scene's objects.
		if(instanceID > 1) // jezeli juz sa manager, skasuj obecne podejscie
		{
			instanceID = 1;
			
			// Only an empty first slot triggers the rebind; the other flag slots are left as they
			// are.
			if (buttonsPics[0] == null) // flag buttons are referenced?
			{
				GameObject mainFlag = GameObject.Find("MainFlag");
				if (mainFlag)
					buttonsPics[0] = mainFlag.GetComponent( typeof (Flag) ) as Flag;

				TextSettings.textManager = this;
				
				Email.textManager = this;
				
				// Assumes guiPaths has at least two slots.
				guiPaths[0] 	= GameObject.Find("GUI");
				guiPaths[1] 	= GameObject.Find("GUI Camera Holder");
			}
		}
	}
	
	// zwraca font zalezny od jezyka
	public Font getMailFont()
	{
		switch (TextManager.instance.selectedLanguage)
		{
			case LanguageID.SimplifiedChinese 	: return useCS_Mail_Font(); break;
			case LanguageID.Japanese 			: return useJP_Mail_Font(); break;
			// Arabic shares one font between mail and normal text.
			case LanguageID.Arabic 				: return useAR_Font(); break;
			default: 							  return useUN_Font(); break;
		}
	}
	
	public Material getMaterial()
	{
		switch (TextManager.instance.selectedLanguage)
		{
			case LanguageID.SimplifiedChinese 	: return CS_MAT; break;
			case LanguageID.Japanese 			: return JP_MAT; break;
			case LanguageID.Arabic 				: return AR_MAT; break;
			default: 							  return UN_MAT; break;
		}
	}
	
	public Material getMailMaterial()
	{
		switch (TextManager.instance.selectedLanguage)
		{
			case LanguageID.SimplifiedChinese 	: return CS_MAIL_MAT; break;
			case LanguageID.Japanese 			: return JP_MAIL_MAT; break;
			// Arabic and the default reuse the normal materials, since they have no mail-specific
			// ones.
			case LanguageID.Arabic 				: return AR_MAT; break;
			default: 							  return UN_MAT; break;
		}
	}
	
	public Material getScrollMaterial()
	{
		switch (TextManager.instance.selectedLanguage)
		{
			case LanguageID.SimplifiedChinese 	: return CS_MAIL_SCR_MAT; break;
			case LanguageID.Japanese 			: return JP_MAIL_SCR_MAT; break;
			case LanguageID.Arabic 				: return AR_SCR_MAT; break;
			default: 							  return UN_SCR_MAT; break;
		}
	}
	
	/// <summary>
	/// zwroc stringa na podstawie stringID i jezyka zapisanego w configu
	/// </summary>
	public string GetStringByID(string aTextID)
	{
		// Linear search; locIDs and lines must be in the same order so equal indices match.
		int idNo = 0;
		
		for(idNo = 0; idNo < locIDs.Length; idNo++)
		{
			if (locIDs[idNo] == aTextID) 
			{
				return lines[idNo];
			}
		}
		// A missing ID shows this marker on screen and does not throw.
		return "NO TEXT!!!";
	}
	
	public void ParseLanguage(string loc, LanguageID lang)
	{
		// Splits only on carriage returns; each line after the first still starts with the
		// following line feed.
		lines = loc.Split(new char[] {'\r'});

		for (int i = 1; i < lines.Length; i++)
			lines[i] = lines[i].Remove(0,1); // nastepne to lacznik miedzy id a text

		switch(lang)
		{
			case LanguageID.English: 		locEN = lines; break;
			case LanguageID.French: 		locFR = lines; break;
			case LanguageID.Spanish: 		locES = lines; break;
			case LanguageID.German: 		locDE = lines; break;
			case LanguageID.Italian: 		locIT = lines; break;
			case LanguageID.Japanese: 		locJP = lines; break;
			case LanguageID.SimplifiedChinese: locCS = lines; break;
			case LanguageID.Polish: 		locPL = lines; break;
			case LanguageID.Arabic: 		locAR = lines; break;
			case LanguageID.LanguageIDs: 	locIDs = lines; break;
		}
		// Cleared so that lines holds only the active language, which SelectLanguage sets.
		lines = null;
	}
	
	/// <summary>
	/// ustaw jezyk zgodnie z ustawieniami na wejsciu
	/// </summary>
	public void refreshLanguage() //  aktualizuj zawartosc okna jezeli zmienil sie jezyk
	{
		// -1 means first run: the device language is picked once and never again.
		int hasLangBeenChoosen = PlayerPrefs.GetInt("ChooseDeviceLanguage", -1);
		// sprawdz, czy jest to pierwsze uruchomienie gry - na pirewszym uruchomienu ustaw jezyk wynikajacy z podanego systemu
		if(hasLangBeenChoosen==-1) 
		{
			// write default:
			if (systemLanguage == LanguageID.Unknown) // jezeli system jest na jezyku nie obslugiwanym, ustaw ang
				systemLanguage = LanguageID.English;
			
			for (int i = 0; i < buttonsPics.Length; i++) // porownaj flagi
			{
				if (buttonsPics[i].mLanguage == systemLanguage)
				{
					// Simulates a tap, so the main flag animates into the device language; nothing
					// changes if no flag matches.
					buttonClick(i); // jezeli znajdzie flage, symuluj klikniecie
					break;
				}
			}
		}
		
		// Set on every call so later refreshes keep the player's choice.
		PlayerPrefs.SetInt("ChooseDeviceLanguage",1);		// ustaw na true
		
		// The main flag decides the language, read before any swap animation has finished.
		SelectLanguage(buttonsPics[0].getLanguage());	// na koniec ustaw jezyk
	}
	
	/// <summary>
	/// Select label source and font info
	/// </summary>
	public void SelectLanguage(LanguageID lang)
	{
		switch(lang)
		{
			// MaxLineLength is the line width in characters; wide glyph scripts get fewer, e.g. 21
			// for Chinese.
			case LanguageID.English: 		lines = locEN; MaxLineLength = 43; break;
			case LanguageID.French: 		lines = locFR; MaxLineLength = 43; break;
			case LanguageID.Spanish: 		lines = locES; MaxLineLength = 43; break;
			case LanguageID.German: 		lines = locDE; MaxLineLength = 41; break;
			case LanguageID.Italian: 		lines = locIT; MaxLineLength = 43; break;
			case LanguageID.Japanese: 		lines = locJP; MaxLineLength = 24; break;
			case LanguageID.SimplifiedChinese: lines = locCS; MaxLineLength = 21; break;
			case LanguageID.Polish: 		lines = locPL; MaxLineLength = 42; break;
			case LanguageID.Arabic: 		lines = locAR; MaxLineLength = 43; break;
			default: 						lines = locEN; MaxLineLength = 43; break;
		}
		selectedLanguage = lang;

		// Every text under the GUI roots reloads; objects without UpdateLanguage are skipped
		// quietly.
		foreach(GameObject j in guiPaths)
			if (j)
				j.BroadcastMessage("UpdateLanguage",  SendMessageOptions.DontRequireReceiver);
	}
	
	[ContextMenu("Import Languages")]
	public void ImportLocalization()
	{
		// Reads from the project folder, so this runs only from the editor context menu and stores
		// the result in the serialized arrays.
		string path = Application.dataPath + "/_Teksty/";

		StreamReader sr;
		sr = new StreamReader(path + "loc_en.txt");
		ParseLanguage(sr.ReadToEnd(), LanguageID.English);
		sr.Close();
		
		sr = new StreamReader(path + "loc_fr.txt");
		ParseLanguage(sr.ReadToEnd(), LanguageID.French);
		sr.Close();
		
		sr = new StreamReader(path + "loc_de.txt");
		ParseLanguage (sr.ReadToEnd(), LanguageID.German);
		sr.Close();
		
		sr = new StreamReader(path + "loc_es.txt");
		ParseLanguage(sr.ReadToEnd(), LanguageID.Spanish);
		sr.Close();
		
		sr = new StreamReader(path + "loc_it.txt");
		ParseLanguage(sr.ReadToEnd(), LanguageID.Italian);
		sr.Close();
		
		sr = new StreamReader(path + "loc_jp.txt");
		ParseLanguage(sr.ReadToEnd(), LanguageID.Japanese);
		sr.Close();
		
		sr = new StreamReader(path + "loc_cs.txt");
		ParseLanguage(sr.ReadToEnd(), LanguageID.SimplifiedChinese);
		sr.Close();
		
		sr = new StreamReader(path + "loc_pl.txt");
		ParseLanguage(sr.ReadToEnd(), LanguageID.Polish);
		sr.Close();
		
		sr = new StreamReader(path + "loc_ar.txt");
		ParseLanguage(sr.ReadToEnd(), LanguageID.Arabic);
		sr.Close();
		
		sr = new StreamReader(path + "loc_ids.txt");
		ParseLanguage(sr.ReadToEnd(), LanguageID.LanguageIDs);
		sr.Close();
	}
	
	public void toggle()
	{
		slider.hide = !slider.hide; // jezeli do tej pory byl widoczny, schowaj go, jak schowany, pokaz
	}
	
	public void setHide(bool aHide)
	{
		slider.hide = aHide;
	}
	
	public void buttonClick(int aButtonNr)
	{
		// Only while the main flag is idle, so a tap during an animation is ignored.
		if (buttonsPics[0].mState == FlagState.idle)
		{
			LanguageID a = buttonsPics[0].getLanguage();
			LanguageID b = buttonsPics[aButtonNr].getLanguage();
			// The two flags trade languages; each applies the other's once it has shrunk away.
			buttonsPics[0].mNewLanguage			= b;
			buttonsPics[aButtonNr].mNewLanguage = a;
			
			buttonsPics[0].mState 			= FlagState.disappearing;
			buttonsPics[aButtonNr].mState 	= FlagState.disappearing;
		}
	}
	
	public void startRotateTexts()
	{
		foreach(GameObject j in guiPaths)
			if (j)
				j.BroadcastMessage("startRotateText",  SendMessageOptions.DontRequireReceiver);
	}
}
