using UnityEngine;

/// <summary>
/// Serializable inspector record describing one store product and its objects.
/// </summary>
[System.Serializable]
public class IAPs
{
   public string ButtonPrefabName;
   public string ProductID;
   public GameObject[] Items;
   public GameObject[] Mails;
   public bool Special;
}
