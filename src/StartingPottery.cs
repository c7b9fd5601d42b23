/*
 * Checks saved progress one second after the scene starts and submits each achievement whose
 * condition now holds, skipping all of it in demo mode. Each check is guarded by a PlayerPrefs
 * entry named after its achievement key and runs only while that entry reads 0. Most checks walk
 * one inventory category and count the items whose ItemKupiony pref is 1, reusing the shared count
 * field. The rest compare counters from SaveGame, PlayerPrefs or the mailbox against a threshold.
 * Inventory, SaveGame and GameCenterObject instances must already exist when the delayed call
 * fires.
 */
using UnityEngine;

public class StartingPottery : MonoBehaviour {
	/// <summary>
	/// Scratch counter shared by every category check; each check sets it back to 0 before its
	/// loop.
	/// </summary>
	private int count;
	// Use this for initialization
	void Start () {
		// The method is looked up by its string name, so renaming updateAchievements silently
		// stops these checks. The delay runs them one second later, after the first frame's Start
		// calls.
		Invoke("updateAchievements",1);
	}
	
	private void updateAchievements()
	{
		// In demo mode nothing below is checked or submitted.
		if(!SaveGame.instance.Demo)
		{
			//TEACHING - 3 dzbaneczki
			if(SaveGame.TotalDzbaneksNo >=3 )
			{
				// Submitted only while the LCP_E01 pref is still 0; the same guard pattern
				// protects every achievement below.
				if(PlayerPrefs.GetInt("LCP_E01",0) ==0)
				{
					// This method never writes the pref key checked above, so it does not record
					// the submission locally.
					GameCenterObject.instance.SubmitAchievement("LCP_E01");
				}
			}
			//CENTURY - 100 dzbaneczki
			if(SaveGame.TotalDzbaneksNo >=100 )
			{
				if(PlayerPrefs.GetInt("LCP_H02",0) ==0)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_H02");
				}
			}
			//WHOLEHOUSE
			if(PlayerPrefs.GetInt("LCP_E04",0) ==0)
			{
				// Reset needed because count is a field shared with every other category loop.
				count = 0;
				for(int i=0;i<Inventory.instance.Kategorie[2].Lista.Length;i++)
				{
					int artykul_id = Inventory.instance.Kategorie[2].Lista[i].id;
					// Bought state is read per item id, e.g. id 12 gives the key ItemKupiony12;
					// only the value 1 counts.
					if(PlayerPrefs.GetInt("ItemKupiony"+artykul_id.ToString(),0)==1)
					{
						count++;
					}
				}
				// Every item must be bought: with 4 items and 3 bought nothing is sent. An empty
				// category gives 0 == 0 and is submitted.
				if(count == Inventory.instance.Kategorie[2].Lista.Length)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_E04");
				}
			}
			//{CARPATIANS
			if(PlayerPrefs.GetInt("LCP_E05",0) ==0)
			{
				// Categories 2 through 13 map in order to LCP_E04 through LCP_E15, so index n goes
				// with E(n+2); index 3 here gives E05.
				count = 0;
				for(int i=0;i<Inventory.instance.Kategorie[3].Lista.Length;i++)
				{
					int artykul_id = Inventory.instance.Kategorie[3].Lista[i].id;
					if(PlayerPrefs.GetInt("ItemKupiony"+artykul_id.ToString(),0)==1)
					{
						count++;
					}
				}
				if(count == Inventory.instance.Kategorie[3].Lista.Length)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_E05");
				}
			}
			//LAKE DISTRICT
			if(PlayerPrefs.GetInt("LCP_E06",0) ==0)
			{
				count = 0;
				for(int i=0;i<Inventory.instance.Kategorie[4].Lista.Length;i++)
				{
					int artykul_id = Inventory.instance.Kategorie[4].Lista[i].id;
					if(PlayerPrefs.GetInt("ItemKupiony"+artykul_id.ToString(),0)==1)
					{
						count++;
					}
				}
				if(count == Inventory.instance.Kategorie[4].Lista.Length)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_E06");
				}
			}
			//ROCKY
			if(PlayerPrefs.GetInt("LCP_E07",0) ==0)
			{
				count = 0;
				for(int i=0;i<Inventory.instance.Kategorie[5].Lista.Length;i++)
				{
					int artykul_id = Inventory.instance.Kategorie[5].Lista[i].id;
					if(PlayerPrefs.GetInt("ItemKupiony"+artykul_id.ToString(),0)==1)
					{
						count++;
					}
				}
				if(count == Inventory.instance.Kategorie[5].Lista.Length)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_E07");
				}
			}
			//ANDES
			if(PlayerPrefs.GetInt("LCP_E08",0) ==0)
			{
				count = 0;
				for(int i=0;i<Inventory.instance.Kategorie[6].Lista.Length;i++)
				{
					int artykul_id = Inventory.instance.Kategorie[6].Lista[i].id;
					if(PlayerPrefs.GetInt("ItemKupiony"+artykul_id.ToString(),0)==1)
					{
						count++;
					}
				}
				if(count == Inventory.instance.Kategorie[6].Lista.Length)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_E08");
				}
			}
			//AZORES
			if(PlayerPrefs.GetInt("LCP_E09",0) ==0)
			{
				count = 0;
				for(int i=0;i<Inventory.instance.Kategorie[7].Lista.Length;i++)
				{
					int artykul_id = Inventory.instance.Kategorie[7].Lista[i].id;
					if(PlayerPrefs.GetInt("ItemKupiony"+artykul_id.ToString(),0)==1)
					{
						count++;
					}
				}
				if(count == Inventory.instance.Kategorie[7].Lista.Length)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_E09");
				}
			}
			//TIBET
			if(PlayerPrefs.GetInt("LCP_E10",0) ==0)
			{
				count = 0;
				for(int i=0;i<Inventory.instance.Kategorie[8].Lista.Length;i++)
				{
					int artykul_id = Inventory.instance.Kategorie[8].Lista[i].id;
					if(PlayerPrefs.GetInt("ItemKupiony"+artykul_id.ToString(),0)==1)
					{
						count++;
					}
				}
				if(count == Inventory.instance.Kategorie[8].Lista.Length)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_E10");
				}
			}
			//NOVAZEMLJA
			if(PlayerPrefs.GetInt("LCP_E11",0) ==0)
			{
				count = 0;
				for(int i=0;i<Inventory.instance.Kategorie[9].Lista.Length;i++)
				{
					int artykul_id = Inventory.instance.Kategorie[9].Lista[i].id;
					if(PlayerPrefs.GetInt("ItemKupiony"+artykul_id.ToString(),0)==1)
					{
						count++;
					}
				}
				if(count == Inventory.instance.Kategorie[9].Lista.Length)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_E11");
				}
			}
			//TASMANIA
			if(PlayerPrefs.GetInt("LCP_E12",0) ==0)
			{
				count = 0;
				for(int i=0;i<Inventory.instance.Kategorie[10].Lista.Length;i++)
				{
					int artykul_id = Inventory.instance.Kategorie[10].Lista[i].id;
					if(PlayerPrefs.GetInt("ItemKupiony"+artykul_id.ToString(),0)==1)
					{
						count++;
					}
				}
				if(count == Inventory.instance.Kategorie[10].Lista.Length)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_E12");
				}
			}
			//SAMI
			if(PlayerPrefs.GetInt("LCP_E13",0) ==0)
			{
				count = 0;
				for(int i=0;i<Inventory.instance.Kategorie[11].Lista.Length;i++)
				{
					int artykul_id = Inventory.instance.Kategorie[11].Lista[i].id;
					if(PlayerPrefs.GetInt("ItemKupiony"+artykul_id.ToString(),0)==1)
					{
						count++;
					}
				}
				if(count == Inventory.instance.Kategorie[11].Lista.Length)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_E13");
				}
			}
			//KAMCHATKA
			if(PlayerPrefs.GetInt("LCP_E14",0) ==0)
			{
				count = 0;
				for(int i=0;i<Inventory.instance.Kategorie[12].Lista.Length;i++)
				{
					int artykul_id = Inventory.instance.Kategorie[12].Lista[i].id;
					if(PlayerPrefs.GetInt("ItemKupiony"+artykul_id.ToString(),0)==1)
					{
						count++;
					}
				}
				if(count == Inventory.instance.Kategorie[12].Lista.Length)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_E14");
				}
			}
			//PARAPSITI
			if(PlayerPrefs.GetInt("LCP_E15",0) ==0)
			{
				count = 0;
				for(int i=0;i<Inventory.instance.Kategorie[13].Lista.Length;i++)
				{
					int artykul_id = Inventory.instance.Kategorie[13].Lista[i].id;
					if(PlayerPrefs.GetInt("ItemKupiony"+artykul_id.ToString(),0)==1)
					{
						count++;
					}
				}
				if(count == Inventory.instance.Kategorie[13].Lista.Length)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_E15");
				}
			}
			//GLAZESPACK
			if(PlayerPrefs.GetInt("LCP_M01",0) ==0)
			{
				count = 0;
				// Pack checks do not follow category order: this one reads category 14, the next
				// two read 16 and then 15, and the universal pack reads 1.
				for(int i=0;i<Inventory.instance.Kategorie[14].Lista.Length;i++)
				{
					int artykul_id = Inventory.instance.Kategorie[14].Lista[i].id;
					if(PlayerPrefs.GetInt("ItemKupiony"+artykul_id.ToString(),0)==1)
					{
						count++;
					}
				}
				if(count == Inventory.instance.Kategorie[14].Lista.Length)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_M01");
				}
			}
			//ISAMPACK
			if(PlayerPrefs.GetInt("LCP_M02",0) ==0)
			{
				count = 0;
				for(int i=0;i<Inventory.instance.Kategorie[16].Lista.Length;i++)
				{
					int artykul_id = Inventory.instance.Kategorie[16].Lista[i].id;
					if(PlayerPrefs.GetInt("ItemKupiony"+artykul_id.ToString(),0)==1)
					{
						count++;
					}
				}
				if(count == Inventory.instance.Kategorie[16].Lista.Length)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_M02");
				}
			}
			//BROKERPACK
			if(PlayerPrefs.GetInt("LCP_M03",0) ==0)
			{
				count = 0;
				for(int i=0;i<Inventory.instance.Kategorie[15].Lista.Length;i++)
				{
					int artykul_id = Inventory.instance.Kategorie[15].Lista[i].id;
					if(PlayerPrefs.GetInt("ItemKupiony"+artykul_id.ToString(),0)==1)
					{
						count++;
					}
				}
				if(count == Inventory.instance.Kategorie[15].Lista.Length)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_M03");
				}
			}
			//UNIVERSALPACK
			if(PlayerPrefs.GetInt("LCP_M04",0) ==0)
			{
				count = 0;
				for(int i=0;i<Inventory.instance.Kategorie[1].Lista.Length;i++)
				{
					int artykul_id = Inventory.instance.Kategorie[1].Lista[i].id;
					// Unlike the other checks, an item also counts when its in-memory Kupiony flag
					// is set, even if its pref is not 1.
					if(PlayerPrefs.GetInt("ItemKupiony"+artykul_id.ToString(),0)==1 || Inventory.instance.Kategorie[1].Lista[i].Kupiony)
					{
						count++;
					}
				}
				if(count == Inventory.instance.Kategorie[1].Lista.Length)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_M04");
				}
			}
			//ALLTRACKS
			if(PlayerPrefs.GetInt("LCP_M05",0) ==0)
			{
				count = 0;
				for(int i=0;i<Inventory.instance.Kategorie[0].Lista.Length;i++)
				{
					int artykul_id = Inventory.instance.Kategorie[0].Lista[i].id;
					if(PlayerPrefs.GetInt("ItemKupiony"+artykul_id.ToString(),0)==1)
					{
						count++;
					}
				}
				// One item fewer than the list is enough here: with 6 tracks, 5 bought ones unlock
				// it, and so do all 6.
				if(count >= Inventory.instance.Kategorie[0].Lista.Length-1)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_M05");
				}
			}
			//$10000
			if(PlayerPrefs.GetInt("LCP_H04",0) ==0)
			{
				// Reads the stored Kapucha value directly; 10000 or more submits.
				if(PlayerPrefs.GetInt("Kapucha",0) >= 10000)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_H04");
				}
			}
			//5 wystaw
			if(PlayerPrefs.GetInt("LCP_S01",0) ==0)
			{
				// Fires once the saved count reaches SaveGame's MaxDzbaneksNo, e.g. 5 saved
				// against a maximum of 5.
				if(SaveGame.instance.getSavedDzbaneksNo() >= SaveGame.instance.MaxDzbaneksNo)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_S01");
				}
			}
			//first upload
			if(PlayerPrefs.GetInt("LCP_S03",0) ==0)
			{
				// Any published count from 1 up is enough.
				if(SaveGame.PublishedDzbaneksNo > 0)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_S03");
				}
			}
			//first exhibition
			if(PlayerPrefs.GetInt("LCP_E02",0) ==0)
			{
				// Uses the same saved count as the check above, but any value above 0 submits.
				if(SaveGame.instance.getSavedDzbaneksNo() > 0)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_E02");
				}
			}
			//every mail
			if(PlayerPrefs.GetInt("LCP_H05",0) ==0)
			{
				// Compared with one less than the mailbox length: with 10 mails, a MaxMail of 9
				// already submits.
				if(SaveGame.MaxMail >= Inventory.instance.mailbox.Mails.Length-1)
				{
					GameCenterObject.instance.SubmitAchievement("LCP_H05");
				}
			}
		}
	}
}
