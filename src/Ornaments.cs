/*
 * Hides its object tree at Start for demo saves, when SaveGame exists.
 */
using UnityEngine;

public class Ornaments : MonoBehaviour {
    void Start() {
        if (SaveGame.instance && SaveGame.instance.Demo)
            this.gameObject.SetActiveRecursively(false);
    }
}
