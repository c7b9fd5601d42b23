/*
 * Keeps the player's progress in PlayerPrefs, with pot pictures kept as PNG files in the
 * persistent data folder. Each static property maps one counter to its own key and default, and
 * coins change by a read-modify-write of a single key. A pot is saved by taking the wheel's state
 * from Picker, serialising it to XML under "Dzban" plus the current SaveID, and then raising
 * SaveID. Ids therefore only grow, and the collection is rebuilt by scanning every id below SaveID
 * for a key that still exists. A single scene instance is reached through instance, and a
 * collection pot reaches the wheel in two calls: schedule its id, then load it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// The player's save: coins, story counters and the collection, all kept in PlayerPrefs (pots as
/// XML under "Dzban"+id) and in the master folder (their pictures, "Dzban"+id+".png").
/// </summary>
public class SaveGame : MonoBehaviour {

	public static SaveGame instance;

	public bool Demo;
	public bool AppleDemo;
	public bool PCVersion;
	public bool AmazonStore;
	public bool ChinaVersion;
	public int MaxDzbaneksNo = 20;
	public int DemoIleSlotowKolekcji = 3;
	public int[] DemoKategorie = new int[0];	/**< kategorie sklepu widoczne w demo */

	public static event Action onSoundONOFF;

	/// <summary>
	/// Starts at -1 and is changed only by SheduleLoadCollectionDzban; LoadCollectionDzban reads it
	/// later, so the id must be set first.
	/// </summary>
	int sheduled_dzban = -1;	/**< dzban z kolekcji czekajacy na kolo */

	void Awake () {
		// A second SaveGame is reported but still replaces the first, so instance always points at
		// the most recently awakened one.
		if (instance != null) {		Debug.Log("Error:  Already an instance of a manager.  Should only be one", this);	}
		instance = this;
	}

	#region Liczniki
	public static int MaxMail { get { return PlayerPrefs.GetInt("MaxMail", 0); } set { PlayerPrefs.SetInt("MaxMail", value); } }
	public static int FirstEmail { get { return PlayerPrefs.GetInt("FirstEmail", 0); } set { PlayerPrefs.SetInt("FirstEmail", value); } }
	public static int ReadedMail { get { return PlayerPrefs.GetInt("ReadedMail", 0); } set { PlayerPrefs.SetInt("ReadedMail", value); } }
	public static int ReplyEmail { get { return PlayerPrefs.GetInt("ReplyEmail", 0); } set { PlayerPrefs.SetInt("ReplyEmail", value); } }
	/** 1 order accepted, -1 rejected, 0 not sent yet */
	public static int isMailReplied { get { return PlayerPrefs.GetInt("isMailReplied", 0); } set { PlayerPrefs.SetInt("isMailReplied", value); } }
	public static int TotalDzbaneksNo { get { return PlayerPrefs.GetInt("TotalDzbaneksNo", 0); } set { PlayerPrefs.SetInt("TotalDzbaneksNo", value); } }
	public static int PublishedDzbaneksNo { get { return PlayerPrefs.GetInt("PublishedDzbaneksNo", 0); } set { PlayerPrefs.SetInt("PublishedDzbaneksNo", value); } }
	public static int PaintedDzbaneksNo { get { return PlayerPrefs.GetInt("PaintedDzbaneksNo", 0); } set { PlayerPrefs.SetInt("PaintedDzbaneksNo", value); } }
	public static int SentDzbaneksNo { get { return PlayerPrefs.GetInt("SentDzbaneksNo", 0); } set { PlayerPrefs.SetInt("SentDzbaneksNo", value); } }
	public static int SoldDzbaneksNo { get { return PlayerPrefs.GetInt("SoldDzbaneksNo", 0); } set { PlayerPrefs.SetInt("SoldDzbaneksNo", value); } }
	public static int FarbyNo { get { return PlayerPrefs.GetInt("FarbyNo", 0); } set { PlayerPrefs.SetInt("FarbyNo", value); } }
	public static int WzorkiNo { get { return PlayerPrefs.GetInt("WzorkiNo", 0); } set { PlayerPrefs.SetInt("WzorkiNo", value); } }
	public static int OrnamentsNo { get { return PlayerPrefs.GetInt("OrnamentsNo", 0); } set { PlayerPrefs.SetInt("OrnamentsNo", value); } }
	public static int SelectedBrushCategory { get { return PlayerPrefs.GetInt("SelectedBrushCategory", 0); } set { PlayerPrefs.SetInt("SelectedBrushCategory", value); } }
	public static int TutorialState { get { return PlayerPrefs.GetInt("TutorialState", 0); } set { PlayerPrefs.SetInt("TutorialState", value); } }
	public static int SoundONOFF {
		// Defaults to 1 when the key has never been written.
		get { return PlayerPrefs.GetInt("SoundONOFF", 1); }
		// The value is stored before the event is raised, so a listener that reads SoundONOFF
		// already sees the new value.
		set { PlayerPrefs.SetInt("SoundONOFF", value); if (onSoundONOFF != null) onSoundONOFF(); }
	}

	/// <summary>
	/// A default of -1 tells a missing key apart from id 0, which is a valid id; QuestCachedID
	/// below uses the same default.
	/// </summary>
	public static int QuestActiveID { get { return PlayerPrefs.GetInt("QuestActiveID", -1); } set { PlayerPrefs.SetInt("QuestActiveID", value); } }
	public static string QuestActivePot { get { return PlayerPrefs.GetString("QuestActivePot", string.Empty); } set { PlayerPrefs.SetString("QuestActivePot", value ?? string.Empty); } }
	public static string QuestActiveMail { get { return PlayerPrefs.GetString("QuestActiveMail", string.Empty); } set { PlayerPrefs.SetString("QuestActiveMail", value ?? string.Empty); } }
	public static int QuestActiveCompleted { get { return PlayerPrefs.GetInt("QuestActiveCompleted", 0); } set { PlayerPrefs.SetInt("QuestActiveCompleted", value); } }
	public static int QuestCachedID { get { return PlayerPrefs.GetInt("QuestCachedID", -1); } set { PlayerPrefs.SetInt("QuestCachedID", value); } }
	public static string QuestCachedPot { get { return PlayerPrefs.GetString("QuestCachedPot", string.Empty); } set { PlayerPrefs.SetString("QuestCachedPot", value ?? string.Empty); } }
	public static string QuestCachedMail { get { return PlayerPrefs.GetString("QuestCachedMail", string.Empty); } }
	public static int QuestNewLoaded { get { return PlayerPrefs.GetInt("QuestNewLoaded", 0); } set { PlayerPrefs.SetInt("QuestNewLoaded", value); } }
	public static int QuestNewReply { get { return PlayerPrefs.GetInt("QuestNewReply", 0); } set { PlayerPrefs.SetInt("QuestNewReply", value); } }
	public static int QuestReplyLos { get { return PlayerPrefs.GetInt("QuestReplyLos", 0); } set { PlayerPrefs.SetInt("QuestReplyLos", value); } }
	public static int QuestReward { get { return PlayerPrefs.GetInt("QuestReward", 0); } set { PlayerPrefs.SetInt("QuestReward", value); } }
	#endregion

	public static int getKapucha() {
		return PlayerPrefs.GetInt("Kapucha", 0);
	}

	public static void changeKapucha(int ile) {
		// Adds to the stored total, so ile may be negative; 250 followed by -100 leaves 150.
		PlayerPrefs.SetInt("Kapucha", getKapucha() + ile);
	}

	public static int IsAllItems() {
		return PlayerPrefs.GetInt("AllItems", 0);
	}

	/// <summary>
	/// 0 nothing started, 1 modelled, 2 fired (Create then resumes painting).
	/// </summary>
	public static int getCreateState() {
		return PlayerPrefs.GetInt("CreateState", 0);
	}

	public static void setCreateState(int state) {
		PlayerPrefs.SetInt("CreateState", state);
	}

	/// <summary>
	/// The id the next saved pot gets.
	/// </summary>
	public static int getSaveID() {
		return PlayerPrefs.GetInt("SaveID", 0);
	}

	public static int getLastEditedSaveID() {
		return PlayerPrefs.GetInt("LastEditedSaveID", 0);
	}

	public static void setLastEditedSaveID(int id) {
		PlayerPrefs.SetInt("LastEditedSaveID", id);
	}

	#region Kolekcja
	/// <summary>
	/// Stores the pot on the wheel in the collection under the next id and starts a new pot.
	/// </summary>
	public void SaveDzbanek() {
		// Picker.Save must run before getSave so that the returned record holds the wheel's
		// current shape and paint.
		Picker.instance.Save();
		DzbanekSave save = Picker.instance.getSave();
		// The id is read before SaveID is raised below; with SaveID 3 the pot is stored as
		// "Dzban3" and the next one gets 4.
		save.save_id = getSaveID();
		save.guid_name = Guid.NewGuid().ToString();
		SetObject("Dzban"+save.save_id, save);
		PlayerPrefs.SetInt("SaveID", save.save_id + 1);
		setLastEditedSaveID(save.save_id);
		setCreateState(0);
		// Resetting CreateState and dropping the pot in progress means the next Create starts from
		// nothing instead of resuming.
		PlayerPrefs.DeleteKey("TempDzban");
	}

	/// <summary>
	/// Ids of the pots kept in the collection, oldest first (a deleted pot leaves a gap).
	/// </summary>
	static List<int> ZapisaneID() {
		List<int> ids = new List<int>();
		// Every id below SaveID is checked, because DeleteDzbanek removes keys without lowering
		// SaveID. For example, with SaveID 3 and Dzban1 deleted the scan returns [0, 2].
		for (int i=0; i<getSaveID(); i++) {
			if (PlayerPrefs.HasKey("Dzban"+i)) ids.Add(i);
		}
		return ids;
	}

	public int getSavedDzbaneksNo() {
		return ZapisaneID().Count;
	}

	public int getLastCollectionID() {
		List<int> ids = ZapisaneID();
		// The list is in ascending id order, so its last entry is the newest surviving pot; -1 is
		// returned when the collection is empty.
		return ids.Count == 0 ? -1 : ids[ids.Count-1];
	}

	public void DeleteDzbanek(int id) {
		// Only the key and its picture are removed; SaveID stays as it is, so a deleted id is
		// never handed out again.
		PlayerPrefs.DeleteKey("Dzban"+id);
		// Checked first because a pot can exist before its picture has been taken.
		if (File.Exists(GetMasterPath()+"Dzban"+id+".png")) File.Delete(GetMasterPath()+"Dzban"+id+".png");
	}

	public void FillCollectionSelector(MenuSelector selector) {
		selector.ClearSelector();
		// The selector is cleared first, so refilling it never duplicates items; items follow
		// ZapisaneID's ascending order.
		foreach (int id in ZapisaneID()) selector.AddCollectionItem(id);
	}

	/// <summary>
	/// -1 means the wheel gets the pot in progress (TempDzban) back.
	/// </summary>
	public void SheduleLoadCollectionDzban(int id) {
		sheduled_dzban = id;
	}

	public int getSheduledDzban() {
		return sheduled_dzban;
	}

	public void LoadCollectionDzban() {
		// Loads whatever id was last scheduled; the key is built by appending the number to
		// "Dzban".
		Picker.instance.Load("Dzban"+sheduled_dzban);
	}

	/// <summary>
	/// Puts a loaded pot's stripe colours and patterns back on the wheel's textures.
	/// </summary>
	public void loadHistory(DzbanekSave save) {
		Texture2D kolory = Picker.instance.TeksturaKolorow;
		// The colour texture is 8 pixels wide and 64 rows high, and each pair of rows shares one
		// saved colour (y/2). Rows 0 and 1 take colour 0 and row 63 takes colour 31, so save_farby
		// needs at least 32 entries.
		for (int y=0; y!=64; y++) {
			for (int x=0; x!=8; x++) kolory.SetPixel(x, y, save.save_farby[y/2]);
		}
		// SetPixel changes only the CPU copy; Apply uploads it without mipmaps so the wheel shows
		// the restored colours.
		kolory.Apply(false);

		for (int i=0; i!=32; i++) {
			// A stripe whose material_id is -1 has no pattern and is skipped; the loop walks all
			// 32 stripes, so save_wzorkow needs 32 entries.
			if (save.save_wzorkow[i].material_id != -1) {
				Picker.instance.MakeSaveWzorek(i, save.save_wzorkow[i].material_id, save.save_wzorkow[i].pasek_y);
			}
		}
	}
	#endregion

	#region Pliki
	public static object GetObject(string key, Type type) {
		string raw = PlayerPrefs.GetString(key, string.Empty);
		// A missing key and an empty stored string both yield null, so callers have to handle null
		// before they cast.
		if (raw == string.Empty) return null;

		XmlReaderSettings settings = new XmlReaderSettings();
		// With no resolver, references in the XML to external documents are not fetched while
		// reading.
		settings.XmlResolver = null;
		try {
			using (StringReader reader = new StringReader(raw))
			using (XmlReader xml_reader = XmlReader.Create(reader, settings)) {
				return new XmlSerializer(type).Deserialize(xml_reader);
			}
		} catch (Exception e) {
			Debug.Log(key+": "+e.Message);
			return null;
		}
	}

	public static void SetObject(string key, object value) {
		using (StringWriter writer = new StringWriter()) {
			// The serializer is built from the runtime type, so GetObject must be given that same
			// type to read the value back.
			new XmlSerializer(value.GetType()).Serialize(writer, value);
			PlayerPrefs.SetString(key, writer.ToString());
		}
	}

	public static string GetMasterPath() {
		// The separator is appended here, so callers join a bare file name directly, as in
		// GetMasterPath()+"Dzban3.png".
		return Application.persistentDataPath + Path.DirectorySeparatorChar;
	}

	/// <summary>
	/// A picture from the master folder (name without ".png"); blank when the file is missing.
	/// </summary>
	public static Texture2D GetExternalPNG(string name) {
		// The 4×4 size is only a starting size; LoadImage resizes the texture to the PNG's own
		// size when the file exists.
		Texture2D texture = new Texture2D(4, 4);
		string path = GetMasterPath()+name+".png";
		if (File.Exists(path)) texture.LoadImage(File.ReadAllBytes(path));
		return texture;
	}

	/// <summary>
	/// Older builds wrote pictures next to the data folder, its name glued to the file name
	/// ("filesDzban3.png"); they are moved into the master folder.
	/// </summary>
	public static void MigrateImages() {
		// CreateDirectory also returns the folder's info when it already exists, which gives both
		// its name and its parent.
		DirectoryInfo dir = Directory.CreateDirectory(Application.persistentDataPath);
		if (dir.Parent == null) return;
		// Looks in the parent folder for files named after this folder followed by "Dzban"; for a
		// folder called "files" that matches "filesDzban3.png".
		foreach (FileInfo f in dir.Parent.GetFiles(dir.Name+"Dzban*.png")) {
			// Removing the folder-name prefix gives the new name, so "filesDzban3.png" becomes
			// "Dzban3.png" in the master folder.
			string cel = GetMasterPath()+f.Name.Substring(dir.Name.Length);
			// An existing target is never overwritten; in that case the old file stays where it
			// is.
			if (!File.Exists(cel)) f.MoveTo(cel);
		}
	}
	#endregion
}
