/*
 * Per-page menu settings set in the inspector; the class has no logic.
 */
using UnityEngine;

public class MenuPage : MonoBehaviour {
    public MenuState IdentyfikatorMenu;
    public bool DzbanekCentrum=false;
    public bool PrzeniesInstant = false;
    public bool NieZapisujDzbanka = false;	
}
