/*
 * Runs an on-screen editor for per-day quest files stored as XML in a Questy folder beside the
 * application's data folder. Start restores the last edited day from PlayerPrefs and loads its
 * file, and OnGUI then edits the loaded quest in place. Changing the day through EditedDay saves
 * the current quest before loading the next one, and OnDestroy saves once more. When a link holds
 * numeric user and pot ids, a coroutine downloads a preview image.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class QuestGenerator : MonoBehaviour
{
		public GUISkin skin;

		Rect window;
		int edited_day;
		Texture2D preview;
		LanguageID lang_id;
	
		Quest loaded_quest;

		int EditedDay
		{
				get { return edited_day; }
				// Saves under the old day first, then clamps to 1 through 365, so pressing minus
				// on day 1 rewrites day 1 and reloads it.
				set
				{
						SaveQuest ();
						edited_day = Mathf.Clamp (value, 1, 365);
						LoadQuest ();
				}
		}

		// Use this for initialization
		void Start ()
		{
				//Init Rect
				window = new Rect (0, 0, Screen.width, Screen.height);
				window.width = 1000;
				window.center = new Vector2 (Screen.width * 0.5f, Screen.height * 0.5f);
		
				//Edited Day
				edited_day = PlayerPrefs.GetInt ("EditedDay", 1);
				//Edited Lang
				lang_id = LanguageID.English;

				//Load Quest for edited day
				LoadQuest ();
		}

		/// <summary>
		/// Writes the edited quest, then keeps the day through the property getter, which has no save
		/// side effect.
		/// </summary>
		void OnDestroy ()
		{
				SaveQuest ();
				//Save edited day setting
				PlayerPrefs.SetInt ("EditedDay", EditedDay);
		}

		// Update is called once per frame
		void Update ()
		{
	
		}

		//saves dir for this app
		private string getPath ()
		{		
				string path = Application.dataPath;
				// Drops the last segment of the data path, so a path ending in /Game_Data yields
				// its parent folder plus /Questy.
				path = (Application.dataPath.Substring (0, path.LastIndexOf ('/'))) + "/Questy";
		
				if (!Directory.Exists (path)) {
						Directory.CreateDirectory (path);
				}
				return path;
		}

		private void LoadQuest ()
		{
				// Days are zero-padded to three digits, so day 7 maps to Quest_007.xml.
				string file_name = getPath () + "/Quest_" + EditedDay.ToString ("000") + ".xml";
		
				if (File.Exists (file_name)) {
						string raw_text = File.ReadAllText (file_name);
						loaded_quest = GetObject (raw_text, typeof(Quest)) as Quest;		
						UpdatePotPreview ();
				} else {
						// A missing file yields a fresh Quest with placeholder messages, which is
						// written only on the next save.
						loaded_quest = new Quest ();
						preview = null;
				}
	
		}
	
		private void SaveQuest ()
		{
				if (loaded_quest != null) {
						string file_name = getPath () + "/Quest_" + EditedDay.ToString ("000") + ".xml";
			
						print (file_name);
						SetObject (loaded_quest, file_name);
				}
		}

		void OnGUI ()
		{
				// Nothing is drawn until a quest has been loaded.
				if (loaded_quest == null) {
						return;		
				}

				GUI.skin = skin;
				GUILayout.BeginArea (window);
				GUILayout.BeginVertical ();
				GUILayout.Label ("POTTERY QUEST GENERATOR");
				GUILayout.Space (40);
				GUILayout.BeginHorizontal ();
				DateTime date = new DateTime (2013, 1, 30).AddDays (EditedDay);
				GUILayout.Label ("Edytowany Dzien [" + EditedDay.ToString () + "] " + date.ToShortDateString ());
		
				if (GUILayout.Button (" - ")) {
						EditedDay--;
				}
				if (GUILayout.Button (" + ")) {
						EditedDay++;
				}
		
				GUILayout.EndHorizontal ();		
				GUILayout.Space (40);
				GUILayout.Label ("Edytowany Jezyk [ " + lang_id.ToString () + " ] ");
				GUILayout.BeginHorizontal ();
		
				if (GUILayout.Button ("Polski")) {
						lang_id = LanguageID.Polish;
				}
				if (GUILayout.Button ("Angielski")) {
						lang_id = LanguageID.English;
				}
				if (GUILayout.Button ("Niemiecki")) {
						lang_id = LanguageID.German;
				}
				if (GUILayout.Button ("Francuski")) {
						lang_id = LanguageID.French;
				}
				if (GUILayout.Button ("Hiszpanski")) {
						lang_id = LanguageID.Spanish;
				}
				if (GUILayout.Button ("Chinski")) {
						lang_id = LanguageID.SimplifiedChinese;
				}
				if (GUILayout.Button ("Japonski")) {
						lang_id = LanguageID.Japanese;
				}
		
				GUILayout.EndHorizontal ();	
				GUILayout.Space (40);
		
				GUILayout.Label ("Tresc wiadomosci");
				// Edits go straight into the loaded quest, capped at 1000 characters, and are
				// saved only when the day changes or the object is destroyed.
				loaded_quest.Messages [(int)lang_id] = GUILayout.TextArea (loaded_quest.Messages [(int)lang_id], 1000);
		
				GUILayout.Space (40);
				GUILayout.Label ("Adres Dzbanka");
				loaded_quest.WebLink = GUILayout.TextArea (loaded_quest.WebLink);
		
				GUILayout.BeginHorizontal ();
		
				GUILayout.FlexibleSpace ();
				GUILayout.Box (preview);
				GUILayout.FlexibleSpace ();
		
				GUILayout.EndHorizontal ();
				GUILayout.BeginHorizontal ();
		
				GUILayout.Space (200);
		
				if (GUILayout.Button ("Update")) {
						UpdatePotPreview ();
				}
		
				GUILayout.Space (200);
		
				GUILayout.EndHorizontal ();	
		
				GUILayout.EndVertical ();
				GUILayout.EndArea ();
		}
	
		void UpdatePotPreview ()
		{	
				char[] splitter = {'=', '?', '&'};
				// Splitting on '=', '?' and '&' turns a link like page?user=12&pot=34 into page,
				// user, 12, pot, 34, so indexes 2 and 4 hold the ids.
				string[] parts = loaded_quest.WebLink.Split (splitter);
		
				int user_id = 0, pot_id = 0;
		
				if (parts.Length >= 5) {
						int.TryParse (parts [2], out user_id);
						int.TryParse (parts [4], out pot_id);
				}
			
				// A zero or unparsable id clears the preview instead of starting a download.
				if (user_id != 0 && pot_id != 0) {
						string link = string.Format ("http://images.example/public/pots/{0}/{0}-{1}-256.jpg", user_id, pot_id);
						StartCoroutine ("LoadPotPreview", link);
				} else {
						preview = null;
				}		
		}
	
		IEnumerator LoadPotPreview (string link)
		{	
				WWW www = null;
				www = new WWW (link);
				yield return www;
				// On a download error the previous preview stays in place.
				if (www.error == null) {
						preview = www.texture;
				}
		}
		
		public static object GetObject (string raw, System.Type type)
		{
				// An empty string returns null, which the cast in LoadQuest passes on as a null
				// quest, so OnGUI then draws nothing.
				if (raw == string.Empty) {
						return null;
				}
		
				XmlSerializer serializer = new XmlSerializer (type);
				object result = null;
		
				XmlReaderSettings settings = new XmlReaderSettings ();
				// A null resolver keeps the reader from fetching external resources referenced by
				// the XML.
				settings.XmlResolver = null;
		
				using (StringReader reader = new StringReader(raw)) {
						using (XmlReader xml_reader = XmlReader.Create (reader, settings)) {
								result = serializer.Deserialize (xml_reader);
						}
				}
		
				return result;
		}
		
		public static void SetObject (object value, string path)
		{
				if (value != null) {
						XmlSerializer serializer = new XmlSerializer (value.GetType ());		
						// The writer replaces any existing file at the path.
						TextWriter writer = new StreamWriter (path);
						serializer.Serialize (writer, value);
						writer.Close ();
				}
		}
			
}
