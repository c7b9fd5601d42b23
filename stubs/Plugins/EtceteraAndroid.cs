// Stand-in for the Prime31 Etcetera plugin: a device stand-in that logs what it is asked and saves pictures into the data folder's Album.
using System.IO;
using UnityEngine;

public class EtceteraAndroid
{
	protected EtceteraAndroid() {}

	/// <summary>
	/// Only logs the message; the Prime31 plugin shows an Android toast, short or long as
	/// useShortDuration says.
	/// </summary>
	public static void showToast(string text, bool useShortDuration)
	{
		Debug.Log("Toast: " + text);
	}

	public static void showAlert(string title, string message, string positiveButton)
	{
		Debug.Log("Alert: " + title + ": " + message + " [" + positiveButton + "]");
	}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML, string attachmentFilePath = null)
	{
		Debug.Log("Email composer: to '" + toAddress + "', subject '" + subject + "', body '" + text + "'" + (isHTML ? " (HTML)" : "") + (attachmentFilePath != null ? ", attachment " + attachmentFilePath : ""));
	}

	public static void saveImageToGallery(string pathToPhoto, string title)
	{
		string album = Path.Combine(EngineHost.DataPath, "Album");
		Directory.CreateDirectory(album);
		string target = Path.Combine(album, Path.GetFileName(pathToPhoto));
		File.Copy(pathToPhoto, target, true);
		Debug.Log("Saved to gallery '" + title + "': " + target);
	}
}

namespace Prime31
{
	public class EtceteraAndroid : global::EtceteraAndroid {}
}
