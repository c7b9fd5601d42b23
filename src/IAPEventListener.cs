using UnityEngine;

public class IAPEventListener:MonoBehaviour {

}
