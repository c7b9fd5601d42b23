/*
 * On Start takes its own FastGUITextureC and shows the flag for TextManager.selected_language_id.
 */
using UnityEngine;

public partial class LanguageFlag : MonoBehaviour {
	public FastGUITextureC[] Flags;

	FastGUITextureC flag;

	int new_flag;

	void Start () {
		flag = this.GetComponent<FastGUITextureC>();
		ChangeFlag(TextManager.selected_language_id);
	}


	void onChageFlag(AbstractGoTween tween){
	}

}
