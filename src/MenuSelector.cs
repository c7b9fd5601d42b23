/*
 * Horizontally scrolling strip of selectable items under ItemsFolder. The Add methods instantiate
 * ItemPrefab and place each new item to the right of the earlier ones using their summed bound
 * widths. ClearSelector destroys the items together with the textures loaded for collection
 * entries. LateUpdate eases the strip toward selector_x_target, which dragging, the scroll wheel,
 * inertia and the clamping in OgraniczSlidera all move, and routes clicks according to each item's
 * ButtonMode. The onWlotStart, onWlotEnd, onWylot and onWylotEnd methods gate input through
 * activated and reset, remember or clear the strip.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuSelector : MonoBehaviour {
    public GameObject ItemsFolder;
    public GameObject ItemPrefab;
    public float Czulosc;

    /// <summary>
    /// World width of the first item added, taken only while this is still 0 or below; LateUpdate
    /// uses half of it to offset the strip's left edge.
    /// </summary>
    private float firstItemWidth;
    /// <summary>
    /// Sum of item widths in world units; it is recomputed around each add and also serves as the x
    /// offset for the next item.
    /// </summary>
    private float totalItemsWidth;
    /// <summary>
    /// totalItemsWidth converted into ItemsFolder's local space on each LateUpdate, so clamping
    /// compares it with local-space targets.
    /// </summary>
    private float totalItemsWidthLoc;
    /// <summary>
    /// Panel width taken from the camera frustum; any value of 0.01 or below forces LateUpdate to
    /// recompute it.
    /// </summary>
    private float panelWidth;
	public float granica=0.5f;
    private int items_no;

    /// <summary>
    /// Smoothed position that trails selector_x_target; drag, wheel, inertia and clamping write
    /// only the target.
    /// </summary>
    private float selector_x;
    public float selector_x_target;
    private float orginal_x;
    private float orginal_z;
    private Vector3 selector_position;
    
    public List<GameObject> itemsy_selectora;

    /// <summary>
    /// True from a press on this collider until release; drag movement is applied only while it is
    /// set.
    /// </summary>
    private bool grabbed;
    /// <summary>
    /// Gates all mouse input in LateUpdate; positioning keeps running while it is false.
    /// </summary>
    private bool activated;

    /// <summary>
    /// Hit point from the previous drag frame; each frame's drag delta is measured from it.
    /// </summary>
    private Vector3 grab_point;
    /// <summary>
    /// Point where the press began, used to tell a click (less than 0.1 units of movement) from a
    /// drag.
    /// </summary>
    private Vector3 grab_start_point;

    /// <summary>
    /// Last selected shop item or collection entry; category clicks use prev_category_selection
    /// instead, so the two selections are independent.
    /// </summary>
    private MenuSelectorItem prev_selection;
    private MenuSelectorItem prev_category_selection;

    public bool PamietajSelekcje;
    /// <summary>
    /// World x of the last chosen collection entry, or the smoothed position saved by onWylot;
    /// onWlotStart scrolls back to it when PamietajSelekcje is set.
    /// </summary>
    private float selected_memory_pos;

    /// <summary>
    /// Textures loaded by AddCollectionItem, kept so ClearSelector can destroy them.
    /// </summary>
    private List<Texture2D> textury_do_wywalenia;

    private bool jobDone;
    
    /// <summary>
    /// Freezes selector_x for 0.5 s after onWlotStart so the strip holds its start offset before
    /// sliding in.
    /// </summary>
    private bool delay_block;

    /// <summary>
    /// Aspect seen last frame; a change zeroes panelWidth so it is measured again.
    /// </summary>
    private double currentAspect;

    /// <summary>
    /// Drag speed in world units per second, kept after release for inertia in OgraniczSlidera.
    /// </summary>
    private float velocity;

    private float ScreenWidth;

	void Awake()
	{
		selector_position = Vector3.zero;
	}

    void Start()
    {
        currentAspect = Platform.PickedAspect;

        firstItemWidth = 0;
        totalItemsWidth = 0;
		totalItemsWidthLoc = 0;
        panelWidth = 0;
        textury_do_wywalenia = new List<Texture2D>();
        itemsy_selectora = new List<GameObject>();
        selector_position = Vector3.zero;
        // ItemsFolder's starting local x and z, which every position written in LateUpdate is
        // built on.
        orginal_x = ItemsFolder.transform.localPosition.x;
        orginal_z = ItemsFolder.transform.localPosition.z;
        grabbed = false;
        prev_selection = null;
        activated = false;
        selected_memory_pos = 0;
    }

    void LateUpdate()
    {
        if (Platform.PickedAspect != currentAspect)
        {
            currentAspect = Platform.PickedAspect;
            panelWidth = 0;
        }

        // Converts world widths to local units by transforming two points and taking the x
        // difference; with uniform scale 0.5 and no rotation, a world width of 2 becomes 4
        // locally.
        Vector3 screen_start = ItemsFolder.transform.InverseTransformPoint(new Vector3(0, 0, 0));
        Vector3 screen_end = ItemsFolder.transform.InverseTransformPoint(new Vector3(firstItemWidth, 0, 0));
        float first_item_width_local = screen_end.x - screen_start.x;

        screen_start = ItemsFolder.transform.InverseTransformPoint(new Vector3(0, 0, 0));
        screen_end = ItemsFolder.transform.InverseTransformPoint(new Vector3(totalItemsWidth, 0, 0));
        totalItemsWidthLoc = screen_end.x - screen_start.x;

        // Planes 0 and 1 are the left and right frustum planes. -normal*distance is each plane's
        // point nearest the origin, and 95% of the distance between those points is used as the
        // panel width.
        if (panelWidth <= 0.01f)
        {
            Plane[] planes = GeometryUtility.CalculateFrustumPlanes(GameMenu.instance.GUICamera);
            panelWidth = Vector3.Distance(-planes[0].normal * planes[0].distance, -planes[1].normal * planes[1].distance) * 0.95f;
        }

        if (!delay_block)
        {
            // Closes 15% of the remaining gap per frame: from 0 toward 10 it goes 1.5, then 2.775.
            selector_x = Mathf.Lerp(selector_x, selector_x_target, 0.15f);
            
        }

        // Offsets the strip so that a selector_x of 0 puts the first item's centre half an item in
        // from the panel's left edge.
        selector_position.x = orginal_x + selector_x - (panelWidth / 2) + first_item_width_local / 2.0f;
        selector_position.z = orginal_z;
        ItemsFolder.transform.localPosition = selector_position;

        // The strip keeps easing into place while inactive; only the input handling below is
        // skipped.
        if (!activated)
            return;

        Camera cam = GameMenu.instance.GUICamera;
        RaycastHit hit;
        // A press must hit this object's own collider to start a drag.
        if (Input.GetMouseButtonDown(0) && collider.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity))
        {
            grabbed = true;
            grab_point = hit.point;
            grab_start_point = hit.point;
        }

        RaycastHit hit2;
        // The scroll wheel moves the target 4 units per unit of axis input while the cursor is
        // over the collider.
        if (Input.GetAxis("Mouse ScrollWheel") != 0 && collider.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit2, Mathf.Infinity))
        {
            selector_x_target += (Input.GetAxis("Mouse ScrollWheel") * 4);
        }

        if (Input.GetMouseButtonUp(0))
        {
            grabbed = false;
            RaycastHit hit3;
            // A release counts as a click only if it lands on the collider within 0.1 world units
            // of the press point. A second raycast, limited to layer 11 (mask 2048), then finds
            // the item.
            if (collider.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit3, Mathf.Infinity) && Vector3.Distance(grab_start_point, hit3.point) < 0.1f)
            {
                if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit3, Mathf.Infinity, 1 << 11))
                {
                    // Expects every collider on layer 11 to carry a MenuSelectorItem.
                    MenuSelectorItem item = hit3.transform.gameObject.GetComponent(typeof(MenuSelectorItem)) as MenuSelectorItem;

                    // Both category modes share prev_category_selection, so picking a category
                    // unselects the last category picked in either mode.
                    if (item.ButtonMode == SelectorButtonMode.SelectPotterCategory)
                    {
                        if (prev_category_selection)
                            prev_category_selection.Unselect();

                        item.Select();
                        prev_category_selection = item;

                        Picker.instance.onSelectorButton(item.getZnaczek()); 
                    }


                    if (item.ButtonMode == SelectorButtonMode.SelectShopCategory)
                    {
                        if (prev_category_selection)
                            prev_category_selection.Unselect();

                        item.Select();
                        prev_category_selection = item;

                        Inventory.instance.SelectCategory(item);
                    }

                    // Clicks on shop items whose Cena exceeds getKapucha() do nothing.
                    if (item.ButtonMode == SelectorButtonMode.SelectShopItem && item.getZnaczek().Cena <= SaveGame.getKapucha())
                    {
                        if (prev_selection)
                            prev_selection.Unselect();

                        item.Select();
                        prev_selection = item;

                        Inventory.instance.SetItemToBuy(item);
                    }

                    // Clicking the entry that is already selected is ignored. Otherwise input is
                    // switched off and Reactivate turns it back on after 1 s.
                    if (item.ButtonMode == SelectorButtonMode.CollectionItem && item != getSelection())
                    {
                        SelectCollectionItem(item);
                        PotterWheel.instance.PodmienDzbanekKolekcja();
                        SaveGame.instance.SheduleLoadCollectionDzban(item.saveID);
                        SaveGame.setLastEditedSaveID(item.saveID);

                        activated = false;
                        Invoke("Reactivate", 1.0f);
                    }

                    // Unused assets are unloaded on every click, even on the current category. A
                    // Dummy category can be selected but does not change SelectedBrushCategory or
                    // refill the brushes.
                    if (item.ButtonMode == SelectorButtonMode.SelectMaterialCategory)
						{
						Resources.UnloadUnusedAssets();
                        if (item != prev_category_selection)
                        {

                            if (prev_category_selection)
                                prev_category_selection.Unselect();

                            item.Select();
                            prev_category_selection = item;

								if (item.Category != ShopCategory.Dummy)
								{
	                                SaveGame.SelectedBrushCategory = (int)item.Category;
	                                Inventory.instance.FillWzorkiSelector();
								}
 
                        }
						}
                }

            }
        }

        // Clamping and inertia run only while the button is up, so a drag can pull the strip past
        // either end.
        if (!(Input.GetMouseButton(0))) OgraniczSlidera();

        RaycastHit hit4;
        if (Input.GetMouseButton(0) && grabbed && collider.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit4, Mathf.Infinity))
        {  
            // Velocity is this frame's x delta over deltaTime, kept for inertia after release; the
            // target moves by the same raw delta of the hit points.
            velocity = (hit4.point.x - grab_point.x) / Time.deltaTime;
            selector_x_target += (hit4.point.x - grab_point.x);
            grab_point = hit4.point;
        }


    }

    /// <summary>
    /// Pulls the target back when the strip is no wider than ScreenWidth or has overshot either
    /// end, each time by 10% of the gap per frame; otherwise it applies inertia. Example:
    /// panelWidth 10, totalItemsWidthLoc 30, target -25 gives -25+30=5, below 10, so the target
    /// eases toward -20.
    /// </summary>
    private void OgraniczSlidera()
    {
        // An empty strip is left untouched.
        if (itemsy_selectora.Count > 0)
        {
            if(totalItemsWidthLoc <= ScreenWidth)
            {
                velocity = 0;
                selector_x_target = Mathf.Lerp(selector_x_target, 0, 0.1f);
            } 
            else if(selector_x_target >= 0)
            {  
                velocity = 0;

                // jeżeli przesunęliśmy wszystko na sam początek
                selector_x_target = Mathf.Lerp(selector_x_target, 0, 0.1f);
             }
            else if (selector_x_target + totalItemsWidthLoc < panelWidth)
            {   
                velocity = 0;

                selector_x_target = Mathf.Lerp(selector_x_target, panelWidth - totalItemsWidthLoc, 0.1f);
            }
            else
            {
                // Inertia moves the target by velocity*deltaTime and cuts velocity by 10% per
                // frame, so 20 becomes 18, then 16.2.
                if(!grabbed)
                {
                    selector_x_target += velocity * Time.deltaTime;
                    velocity *= 0.9f;
                }
            }
           

        }
    }

    /// <summary>
    /// Invoked by name one second after a collection click to restore input.
    /// </summary>
    void Reactivate()
    {
        activated = true;
    }

    /// <summary>
    /// Resets Picker's selection, destroys every item (deferred to the end of the frame) and the
    /// collection textures (immediately), then has Picker free its memory.
    /// </summary>
    public void ClearSelector()
    {
        Picker.instance.onSelectorButton(null);
        items_no = 0;
        for (int k = 0; k != itemsy_selectora.Count; k++)
        {
            GameObject go = itemsy_selectora[k];
            Destroy(go);
        }

        itemsy_selectora.Clear();

        for (int idx = 0; idx != textury_do_wywalenia.Count; idx++)
        {
            Texture2D tex = textury_do_wywalenia[idx];
            DestroyImmediate(tex);
        }

        textury_do_wywalenia.Clear();
        Picker.instance.ClearMemory();
    }

    /// <summary>
    /// Sums each item's getMaxSize width; because items sit edge to edge, this is also where the
    /// next item goes.
    /// </summary>
    float getWidthOfAllElements(List<GameObject> itemsy)
    {
        float widthsum = 0;
        foreach (GameObject go in itemsy)
        {
            float width;
            float height;
            getMaxSize(go, out width, out height);
            widthsum += width;
        }

        return widthsum;
    }

    /// <summary>
    /// Takes the largest x and y sizes among the child renderers' bounds and the root collider, not
    /// their union: a 2-wide renderer and a 3-wide collider give width 3. The root must have a
    /// collider.
    /// </summary>
    void getMaxSize(GameObject g, out float width, out float height)
    {
        Renderer[] renderers = g.GetComponentsInChildren<Renderer>();
        float max_x = 0;
        float max_y = 0;
        foreach (Renderer r in renderers)
        {
            if (r.bounds.size.x > max_x)
            {
                max_x = r.bounds.size.x;
            }

            if (r.bounds.size.y > max_y)
            {
                max_y = r.bounds.size.y;
            }
        }

        if (g.collider.bounds.size.x > max_x)
        {
            max_x = g.collider.bounds.size.x;
        }

        if (g.collider.bounds.size.y > max_y)
        {
            max_y = g.collider.bounds.size.y;
        }

        width = max_x;
        height = max_y;
    }

    /// <summary>
    /// The width is measured before the new item joins the list, so the item is shifted right by
    /// all earlier widths: after two items of width 2, a third lands at +4. Its icon is loaded from
    /// "_brushes/" plus IkonaSklepowaName.
    /// </summary>
    public void AddSelectorItem(Materialy item)
    {
        totalItemsWidth = getWidthOfAllElements(itemsy_selectora);
        GameObject new_item = (GameObject)Instantiate(ItemPrefab);
        MenuSelectorItem msi = new_item.GetComponent(typeof(MenuSelectorItem)) as MenuSelectorItem;
        msi.setMaterial(item);
        new_item.transform.parent = ItemsFolder.transform;
        new_item.transform.localPosition = new Vector3(0, 0, 0);
        itemsy_selectora.Add(new_item);

        new_item.renderer.material.SetTexture("_MainTex", Resources.Load("_brushes/" + item.IkonaSklepowaName) as Texture2D);
                
        float width;
        float height;
        getMaxSize(new_item, out width, out height);

        if (firstItemWidth <= 0)
        {
            firstItemWidth = width;
        }

        // The shift is in world space and is applied after localPosition was zeroed, so it is
        // relative to ItemsFolder's current position.
        new_item.transform.position += new Vector3(totalItemsWidth, 0, 0);
        totalItemsWidth = getWidthOfAllElements(itemsy_selectora);
        items_no++;
    }

    /// <summary>
    /// Same layout as AddSelectorItem, plus setCena, which writes the price into the prefab's
    /// original caption pattern.
    /// </summary>
    public void AddShopSelectorItem(Materialy item)
    {
        totalItemsWidth = getWidthOfAllElements(itemsy_selectora);
        GameObject new_item = (GameObject)Instantiate(ItemPrefab);
        MenuSelectorItem msi = new_item.GetComponent(typeof(MenuSelectorItem)) as MenuSelectorItem;
        msi.setMaterial(item);
        msi.setCena(item.Cena);
        
        new_item.transform.parent = ItemsFolder.transform;
        new_item.transform.localPosition = new Vector3(0, 0, 0);
        itemsy_selectora.Add(new_item);

        new_item.renderer.material.SetTexture("_MainTex", Resources.Load("_brushes/" + item.IkonaSklepowaName) as Texture2D);
                    

        float width;
        float height;
        getMaxSize(new_item, out width, out height);

        if (firstItemWidth <= 0)
        {
            firstItemWidth = width;
        }

        new_item.transform.position += new Vector3(totalItemsWidth, 0, 0);
        totalItemsWidth = getWidthOfAllElements(itemsy_selectora);
        items_no++;
               
               
    }

    /// <summary>
    /// Takes the caption from TextManager by string ID. The item starts selected only if its
    /// category equals SaveGame.SelectedBrushCategory, which also makes it prev_category_selection
    /// so that a later click unselects it.
    /// </summary>
    public void AddSelectorCategory(ShopCategory category, string name)
    {
        totalItemsWidth = getWidthOfAllElements(itemsy_selectora);
        GameObject new_item = (GameObject)Instantiate(ItemPrefab);
        MenuSelectorItem msi = new_item.GetComponent(typeof(MenuSelectorItem)) as MenuSelectorItem;
        msi.Category = category;

        name = TextManager.instance.GetStringByID(name);

        TextSettings text = msi.Podpis.GetComponent(typeof(TextSettings)) as TextSettings;

        text.UpdateLanguage();

        msi.setName(name);

        if ((int)msi.Category == SaveGame.SelectedBrushCategory)
        {
            prev_category_selection = msi;
            msi.Select();
        }
        else
        {
            msi.Unselect();
        }

        new_item.transform.parent = ItemsFolder.transform;
        new_item.transform.localPosition = new Vector3(0, 0, 0);
        itemsy_selectora.Add(new_item);
        
        float width;
        float height;
        getMaxSize(new_item, out width, out height);

        if (firstItemWidth <= 0)
        {
            firstItemWidth = width;
        }

        new_item.transform.position += new Vector3(totalItemsWidth, 0, 0);
        totalItemsWidth = getWidthOfAllElements(itemsy_selectora);
        items_no++;
    }

    /// <summary>
    /// Same layout as AddSelectorCategory, but with a texture supplied by the caller and no initial
    /// select or unselect.
    /// </summary>
    public void AddShopSelectorCategory(Texture2D tekstura, ShopCategory category, string name)
    {
        totalItemsWidth = getWidthOfAllElements(itemsy_selectora);
        GameObject new_item = (GameObject)Instantiate(ItemPrefab);
        MenuSelectorItem msi = new_item.GetComponent(typeof(MenuSelectorItem)) as MenuSelectorItem;
        msi.Category = category;

        name = TextManager.instance.GetStringByID(name);

        TextSettings text = msi.Podpis.GetComponent(typeof(TextSettings)) as TextSettings;

        text.UpdateLanguage();

        msi.setName(name);
        
        new_item.transform.parent = ItemsFolder.transform;
        new_item.transform.localPosition = new Vector3(0, 0, 0);
        itemsy_selectora.Add(new_item);

        new_item.renderer.material.SetTexture("_MainTex", tekstura);
     

        float width;
        float height;
        getMaxSize(new_item, out width, out height);

        if (firstItemWidth <= 0)
        {
            firstItemWidth = width;
        }

        new_item.transform.position += new Vector3(totalItemsWidth, 0, 0);
        totalItemsWidth = getWidthOfAllElements(itemsy_selectora);
        items_no++;
    }


    /// <summary>
    /// Loads the preview with GetExternalPNG("Dzban" + id), so id 7 reads "Dzban7"; the texture is
    /// tracked so ClearSelector can destroy it.
    /// </summary>
    public void AddCollectionItem(int id)
    {
        totalItemsWidth = getWidthOfAllElements(itemsy_selectora);
        GameObject new_item = (GameObject)Instantiate(ItemPrefab);
        MenuSelectorItem msi = new_item.GetComponent(typeof(MenuSelectorItem)) as MenuSelectorItem;
        msi.saveID = id;
        msi.ButtonMode = SelectorButtonMode.CollectionItem;
        new_item.transform.parent = ItemsFolder.transform;
        new_item.transform.localPosition = new Vector3(0, 0, 0);
        itemsy_selectora.Add(new_item);

        Texture2D texture;

        texture = SaveGame.GetExternalPNG("Dzban" + id.ToString());
                
        new_item.renderer.material.SetTexture("_MainTex", texture);
        textury_do_wywalenia.Add(texture);

        float width;
        float height;
        getMaxSize(new_item, out width, out height);

        if (firstItemWidth <= 0)
        {
            firstItemWidth = width;
        }

        new_item.transform.position += new Vector3(totalItemsWidth, 0, 0);
        totalItemsWidth = getWidthOfAllElements(itemsy_selectora);
        items_no++;
    }

    /// <summary>
    /// Selects the pot with this save ID, or the first item if none matches; an empty list selects
    /// nothing.
    /// </summary>
    public void manualSelectCollectionItem(int id)
    {
        MenuSelectorItem first_item = null;
        for (int k = 0; k != itemsy_selectora.Count; k++)
        {
            GameObject go = itemsy_selectora[k];
            MenuSelectorItem msi = go.GetComponent(typeof(MenuSelectorItem)) as MenuSelectorItem;

            if (k == 0)
            {
                first_item = msi;
            }

            // The first match wins and returns at once.
            if (msi.saveID == id)
            {
                SelectCollectionItem(msi);
                return;
            }
        }


        if (first_item) SelectCollectionItem(first_item);
    }

    /// <summary>
    /// Unselects the previous entry, then records the new one's world x as selected_memory_pos for
    /// onWlotStart before handing the item to Inventory.
    /// </summary>
    public void SelectCollectionItem(MenuSelectorItem menu_item)
    {
        if (prev_selection) prev_selection.Unselect();
        menu_item.Select();
        prev_selection = menu_item;
        selected_memory_pos = menu_item.transform.position.x;
        Inventory.instance.SetCollectionItem(menu_item);
    }

    /// <summary>
    /// Selects every item whose material id matches without unselecting the previous one, so
    /// prev_category_selection ends on the last match. Every item is expected to have a material
    /// set.
    /// </summary>
    public void ManualItemSelect(int material_id)
    {
        for (int k = 0; k != itemsy_selectora.Count; k++)
        {
            GameObject go = itemsy_selectora[k];
            MenuSelectorItem msi = go.GetComponent(typeof(MenuSelectorItem)) as MenuSelectorItem;

            if (msi.material.id == material_id)
            {
                msi.Select();
                prev_category_selection = msi;
            }
        }
    }

    public MenuSelectorItem getSelection()
    {
        return prev_selection;
    }

    /// <summary>
    /// Dereferences prev_selection directly, so a selection must exist.
    /// </summary>
    public int getSelectionID()
    {
        return prev_selection.saveID;
    }

    void onWylotEnd()
    {       
        ClearSelector();
    }

    /// <summary>
    /// Places the strip 50 units right of its origin and freezes easing until UnlockSlider runs 0.5
    /// s later. The target is set to the remembered position or 0, so once unfrozen the strip
    /// slides toward it.
    /// </summary>
    public void onWlotStart()
    {   
        selector_x = 50.0f;        
        delay_block = true;

        if (PamietajSelekcje)
        {
            selector_x_target = selected_memory_pos;
        }
        else
        {
            selector_x_target = 0;
        }

        selector_position.x = orginal_x + selector_x;
        ItemsFolder.transform.localPosition = selector_position;

        Invoke("UnlockSlider", 0.5f);
    }


    void UnlockSlider()
    {
        delay_block = false;
    }

    /// <summary>
    /// Apart from Reactivate, this is the only place that turns input back on.
    /// </summary>
    public void onWlotEnd()
    {
        activated = true;
    }

    /// <summary>
    /// Saves the current smoothed position as the memory position, overwriting the one from
    /// SelectCollectionItem, then eases the strip toward 15 with input off.
    /// </summary>
    void onWylot()
    {
        selected_memory_pos = selector_x;
        selector_x_target = 15;
        activated = false;
    }
}
