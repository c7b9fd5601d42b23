/*
 * Keeps the table of material categories set in the inspector and builds shop and painting
 * selectors from it, using a PlayerPrefs flag keyed "ItemKupiony" plus the item id to tell owned
 * items apart. An item counts as owned when that flag is 1 or its price is 0, while the shop
 * offers only unlocked, unowned items with a positive price. SetSelectors must hand over the two
 * selectors before any fill or selection call, and the last entry of Kategorie is a special
 * category that the painting views list first. Purchases go through SetItemToBuy and then
 * BuySelectedItem, which updates counters in SaveGame and may submit a category achievement.
 */
using UnityEngine;

/// <summary>
/// One inspector-editable category: its type, icon, display name key and materials; Specjalna keeps
/// it out of the All view and out of the painting category list.
/// </summary>
[System.Serializable]
public class WzorekCategory {
	public ShopCategory Kategoria;
	public bool Specjalna;
	public Texture2D Icon;
	public string NazwaKategori;
	public Materialy[] Lista;
}

public class Inventory : MonoBehaviour {
		
	
	
	public Materialy DefaultGlina;
	
	public WzorekCategory[] Kategorie;
	
	
	public MailBox mailbox;
	public static Inventory instance;
	private MenuSelector ShopSelektorKategori;		/**< Selektor wyboru kategori wzorków. */
	private MenuSelector ShopSelektorItemsow;		/**< Selektor konkretnego lementu kategori wzorków. */
	private MenuSelectorItem item_for_buy; /**< Element który zostanie wybrany do zakupu. */
	private MenuSelectorItem item_in_collection; /**< Element na stronie kolekcji. */
	
	public Email current_mail;
	
	
	void Awake () {
		// A second Inventory only logs here and then replaces the first as instance.
		if (instance != null) {		Debug.Log("Error:  Already an instance of a manager.  Should only be one", this);	}
		instance = this;
		item_for_buy = null;
	}
	
	
	
	// Use this for initialization
	void Start () {
		UpdateCurrentMail();
		
		//include parent category
		for(int i=0;i!=Kategorie.Length;i++)
		for(int k=0;k!=Kategorie[i].Lista.Length;k++)
		{
			// Each material learns its parent category, which BuySelectedItem's counters and
			// achievement switch read later.
			Kategorie[i].Lista[k].Kategoria = Kategorie[i].Kategoria;
		}

		
	}
	
	public void UpdateCurrentMail(){
		
		if(SaveGame.instance){
			//pobranie aktualnego maila
			//sprawdzenie czy nie został najwyższego poziomu
			SaveGame.MaxMail = Mathf.Clamp(SaveGame.MaxMail,0,instance.mailbox.getMailsNo()-1);
			current_mail = instance.mailbox.getCurrentMail();
		}	
		
	}
	
	/// <summary>
	/// Linear search over every category; the first material with a matching id wins, and null
	/// means none matched.
	/// </summary>
	public Materialy getInventoryItemByID(int id){
		for(int i=0;i!=Kategorie.Length;i++)
		for(int k=0;k!=Kategorie[i].Lista.Length;k++){
			if(Kategorie[i].Lista[k].id == id) {return Kategorie[i].Lista[k];}
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns the category holding the id, falling back to Farby when no material matches, so a
	/// miss cannot be told apart from a real Farby item.
	/// </summary>
	public ShopCategory getWzorekFamilyByID(int id){
		for(int i=0;i!=Kategorie.Length;i++)
		for(int k=0;k!=Kategorie[i].Lista.Length;k++){
			if(Kategorie[i].Lista[k].id == id) 
				{return  Kategorie[i].Kategoria;}
		}
		
		return  ShopCategory.Farby;
	}
	
	public void ShopFillCategorySelector()
	{
		// In demo mode only the categories indexed by DemoKategorie are offered, each still
		// needing at least one item for sale; the selector is not cleared before adding.
		if(SaveGame.instance.Demo)
		{
			for(int i=0;i!=SaveGame.instance.DemoKategorie.Length;i++)
			{
				int p = SaveGame.instance.DemoKategorie[i];
				
				if(Kategorie[p].Lista.Length > 0&& GetShopItemsNo( Kategorie[p].Lista)>0)
				{
					ShopSelektorKategori.AddShopSelectorCategory(Kategorie[p].Icon,Kategorie[p].Kategoria,Kategorie[p].NazwaKategori);
				}
			}
			
		}else{
			for(int i=0;i!=Kategorie.Length;i++)
			{
				if(Kategorie[i].Lista.Length > 0 && GetShopItemsNo( Kategorie[i].Lista)>0)
				{
					ShopSelektorKategori.AddShopSelectorCategory( Kategorie[i].Icon,Kategorie[i].Kategoria,Kategorie[i].NazwaKategori);
				}
			}
		}
	}	
	
	public void PaintingFillCategorySelector()
	{
		if(ShopSelektorKategori)
		{
			ShopSelektorKategori.ClearSelector();
			// The last category is always listed first; the loop then stops before it and adds
			// each non-special category that has an owned item.
			ShopSelektorKategori.AddSelectorCategory(Kategorie[Kategorie.Length-1  ].Kategoria,Kategorie[Kategorie.Length-1  ].NazwaKategori);
			
			for(int i=0;i!=Kategorie.Length-1;i++)
			{
				if(isMaterialTypeInInventory( Kategorie[i].Lista) && Kategorie[i].Specjalna==false)
				{
					ShopSelektorKategori.AddSelectorCategory(Kategorie[i].Kategoria,Kategorie[i].NazwaKategori);
				}
			}
		}
	}	
	
	public void FillWzorkiSelector(){
	
		if(ShopSelektorItemsow)
		{
			ShopSelektorItemsow.ClearSelector();
			// Zero stands for nothing chosen and is turned into the All category before the cast.
			if(SaveGame.SelectedBrushCategory==0){SaveGame.SelectedBrushCategory= (int)ShopCategory.All;}
			
			
			ShopCategory cat = (ShopCategory)SaveGame.SelectedBrushCategory;
			
			// The last category's owned items come first, then those of the chosen category, or of
			// every non-special one when All is chosen.
			FillSelector(Kategorie[Kategorie.Length-1  ].Lista);
			
			
			for(int i=0;i<Kategorie.Length-1;i++)
			{
				if(Kategorie[i].Kategoria == cat || (cat == ShopCategory.All && Kategorie[i].Specjalna == false)   )
				{
					FillSelector(Kategorie[i].Lista);
				}
			}
		}
	}
	public void FillColorsSelector(){
		if(ShopSelektorKategori)
		{
			ShopSelektorKategori.ClearSelector();
			// A single placeholder category with a localized title, then owned items of every
			// category typed Farby; the ornament and clay variants below follow the same pattern.
			ShopSelektorKategori.AddSelectorCategory(ShopCategory.Dummy,"ID_GUI_COLORS");
		}
		if(ShopSelektorItemsow)
		{
			ShopSelektorItemsow.ClearSelector();
		
			ShopCategory cat = ShopCategory.Farby;
			for(int i=0;i!=Kategorie.Length;i++)
			{
				if(Kategorie[i].Kategoria ==cat)
				{
					FillSelector(Kategorie[i].Lista);
				}
			}
		}
		
	}
	public void FillOrnamentsSelector(){
		if(ShopSelektorKategori)
		{
			ShopSelektorKategori.ClearSelector();
			ShopSelektorKategori.AddSelectorCategory(ShopCategory.Dummy,"ID_GUI_ORNAM_2");
		}
		if(ShopSelektorItemsow)
		{
			ShopSelektorItemsow.ClearSelector();
		
			ShopCategory cat = ShopCategory.Ornaments;
			for(int i=0;i!=Kategorie.Length;i++)
			{
				if(Kategorie[i].Kategoria ==cat)
				{
					FillSelector(Kategorie[i].Lista);
				}
			}
		}
		
	}
	
	public void FillGlinkiSelector(){
		if(ShopSelektorKategori)
		{
			ShopSelektorKategori.ClearSelector();
			ShopSelektorKategori.AddSelectorCategory(ShopCategory.Dummy,"ID_GUI_MATERIALS_2");
		}
		if(ShopSelektorItemsow)
		{
			ShopSelektorItemsow.ClearSelector();
		
			ShopCategory cat = ShopCategory.Glinki;
			for(int i=0;i!=Kategorie.Length;i++)
			{
				if(Kategorie[i].Kategoria ==cat)
				{
					FillSelector(Kategorie[i].Lista);
				}
			}
		}
		
	}
	
	/// <summary>
	/// Counts the items the shop would sell: unlocked, not bought and priced above zero.
	/// </summary>
	private int GetShopItemsNo(Materialy[] mats)
	{
		int res = 0;
		for(int i=0;i!=mats.Length;i++)
		{
			Materialy mat = mats[i];
			if(	mats[i].isUnlocked() 
				&& PlayerPrefs.GetInt("ItemKupiony" + mat.id,0) == 0
				&& mat.Cena >0){
				res++;
			}
		}
		return res;
	}
	
	/// <summary>
	/// Adds owned items and sets Kupiony on the shared material object, so the flag stays set for
	/// every later reader.
	/// </summary>
	private void FillSelector(Materialy[] mats){
	
		for(int i=0;i!=mats.Length;i++)
		{
			Materialy mat = mats[i];
			if(PlayerPrefs.GetInt("ItemKupiony" + mat.id,0) == 1 || mat.Cena == 0){
				
				mat.Kupiony = true;
				ShopSelektorItemsow.AddSelectorItem(mat);
				
			}
		}
	}
	
	/// <summary>
	/// True as soon as one material in the list is owned.
	/// </summary>
	private bool isMaterialTypeInInventory(Materialy[] mats){
		for(int i=0;i!=mats.Length;i++)
		{
			Materialy mat = mats[i];
			if(PlayerPrefs.GetInt("ItemKupiony" + mat.id,0) == 1 || mat.Cena == 0){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// When several categories share the button's type, the last match supplies the list; with no
	/// match the item selector is left untouched.
	/// </summary>
	public void SelectCategory(MenuSelectorItem button){
		
		Materialy[] wzorki = null;
		item_for_buy = null;
		
		for(int i=0;i!=Kategorie.Length;i++)
		{
			if(	Kategorie[i].Kategoria == button.Category)
			{
				wzorki= Kategorie[i].Lista;				
			}
		}
	
		if(wzorki!=null)
		{
			ShopSelektorItemsow.ClearSelector();
			
			for(int i=0;i!=wzorki.Length;i++)
			{
				if(wzorki[i].isUnlocked() 
					&& PlayerPrefs.GetInt("ItemKupiony" + wzorki[i].id,0) == 0
					&& wzorki[i].Cena >0){
					ShopSelektorItemsow.AddShopSelectorItem(wzorki[i]);
				}
			}
		}
	}
	/// <summary>
	/// Must run before the fill and selection methods, which draw into these two selectors.
	/// </summary>
	public void SetSelectors(MenuSelector selektor_kategori, MenuSelector selektor_itemsow)
	{
		ShopSelektorKategori = selektor_kategori;
		ShopSelektorItemsow = selektor_itemsow;
		
		
		
	}
	public void SetItemToBuy(MenuSelectorItem buyme)
	{
		item_for_buy = buyme;
	}
	public MenuSelectorItem getItemToBuy()
	{
		return item_for_buy;
	}
	
	public void SetCollectionItem(MenuSelectorItem item)
	{
		item_in_collection = item;
	}
	public MenuSelectorItem getCollectionItem()
	{
		return item_in_collection;
	}
	
	/// <summary>
	/// Requires item_for_buy to be set through SetItemToBuy; the field is cleared at the end, so
	/// each purchase needs a fresh selection.
	/// </summary>
	public void BuySelectedItem()
	{
		item_for_buy.Sold();
		if(item_for_buy.material.Kategoria == ShopCategory.Farby){
			SaveGame.FarbyNo++;
		}else if (item_for_buy.material.Kategoria == ShopCategory.Ornaments){
			SaveGame.OrnamentsNo++;
		}else{
			SaveGame.WzorkiNo++;
		}
		
		// The achievement fires when every entry but one in the item selector is null, e.g. 4
		// entries with 3 nulls, and never in demo mode.
		int empty_count=0;
		for(int i=0;i < instance.ShopSelektorItemsow.itemsy_selectora.Count;i++){
			if(instance.ShopSelektorItemsow.itemsy_selectora[i]==null){
				empty_count++;
			}
		}
		if(instance.ShopSelektorItemsow.itemsy_selectora.Count == empty_count+1 && SaveGame.instance.Demo == false)
		{
			
			switch(item_for_buy.material.Kategoria)
			{
				case ShopCategory.Farby:
					GameCenterObject.instance.SubmitAchievement("LCP_E04");
					break;
				case ShopCategory.WzorkiBasic:
					GameCenterObject.instance.SubmitAchievement("LCP_E05");
					break;
				case ShopCategory.WzorkiAfrican:
					GameCenterObject.instance.SubmitAchievement("LCP_E06");
					break;
				case ShopCategory.WzorkiAztec:
					GameCenterObject.instance.SubmitAchievement("LCP_E07");
					break;
				case ShopCategory.WzorkiCeltic:
					GameCenterObject.instance.SubmitAchievement("LCP_E08");
					break;
				case ShopCategory.WzorkiChinese:
					GameCenterObject.instance.SubmitAchievement("LCP_E09");
					break;
				case ShopCategory.WzorkiEgyptian:
					GameCenterObject.instance.SubmitAchievement("LCP_E10");
					break;
				case ShopCategory.WzorkiGreek:
					GameCenterObject.instance.SubmitAchievement("LCP_E11");
					break;
				case ShopCategory.WzorkiJapanese:
					GameCenterObject.instance.SubmitAchievement("LCP_E12");
					break;
				case ShopCategory.WzorkiKids:
					GameCenterObject.instance.SubmitAchievement("LCP_E13");
					break;
				case ShopCategory.WzorkiNativeAmerican:
					GameCenterObject.instance.SubmitAchievement("LCP_E14");
					break;
				case ShopCategory.WzorkiNeanderthal:
					GameCenterObject.instance.SubmitAchievement("LCP_E15");
					break;
				case ShopCategory.WzorkiPolish:
					GameCenterObject.instance.SubmitAchievement("LCP_M01");
					break;
				case ShopCategory.WzorkiHindi:
					GameCenterObject.instance.SubmitAchievement("LCP_M02");
					break;
				case ShopCategory.WzorkiIslamic:
					GameCenterObject.instance.SubmitAchievement("LCP_M03");
					break;
				case ShopCategory.Ornaments:
					GameCenterObject.instance.SubmitAchievement("LCP_M04");
					break;
				case ShopCategory.Glinki:
					GameCenterObject.instance.SubmitAchievement("LCP_M05");
					break;
			}
		}
		
		item_for_buy = null;
	}
	
	public int getMailNo(){
		return instance.mailbox.getMailsNo();
	}
	
	public Email getMail(int index)
	{
		// Clamps the index into range: index 9 with 3 mails returns mail 2.
		index = Mathf.Clamp(index,0,getMailNo()-1);
		return instance.mailbox.getMail(index);
	}

	
	
	//MAKRO DO PRZESUWANIA OBIEKTÓW W TABLICY
	[ContextMenu("Insert")]
	public void Insert() {

		// Shifts entries up from index 1 toward the end and drops the last: [A,B,C,D] becomes
		// [A,B,B,C], leaving slot 1 to be overwritten in the inspector.
		for(int i=Kategorie.Length-1;i>1;i--)
		{
			Kategorie[i] = Kategorie[i-1];
			
		}
		
	}
	
}
