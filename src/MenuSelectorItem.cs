/*
 * One button in a MenuSelector strip that animates its own look. Update fades the main colour
 * alpha according to its price against getKapucha(), blends the _Blend highlight up after Select
 * and down after Unselect, and shrinks and then destroys the object after Sold or DeleteItem.
 * Mouse callbacks and Select/Unselect recolour an optional TextSettings caption.
 */
using UnityEngine;
using System;

public class MenuSelectorItem : MonoBehaviour {
    public Materialy material;
    public SelectorButtonMode ButtonMode;
    public TextMesh Podpis;
    private ShopCategory category;
    public ShopCategory Category { get { return category; } set { category = value; } }
    private int save_id;
    public int saveID { get { return save_id; } set { save_id = value; } }
    /// <summary>
    /// Caption captured in Awake; setCena uses it as a String.Format pattern, so a {0} placeholder
    /// receives the price.
    /// </summary>
    private string orginal_podpis;
    bool sold;
    bool selected;
    bool unselected;
    bool focus;
    float focus_value_target;
    float focus_value;
    public Color SelectColor;
    public Color FocusColor;
    public Color DeselectColor;
    int updater;

    Vector3 orginal_scale;

    /// <summary>
    /// Highlight alpha between 0 and 0.5, driven by the selected and unselected flags.
    /// </summary>
    float selection_blend;
    float disabled_blend;

    void Awake()
    {
        if (Podpis)
        {
            orginal_podpis = Podpis.text;
        }

        sold = false;
        updater = 10;
        orginal_scale = transform.localScale;
        // Starts null here, so only items given a material through setMaterial run the price tint.
        material = null;
        selection_blend = 0;
        disabled_blend = 1f;
    }

	void Start () {

	}

	void Update () {

        updater--;

        if (material != null)
        {
            // Unaffordable items that are not bought fade toward alpha 0.2; the alpha written is
            // the value from before this frame's step.
            if (material.Cena > SaveGame.getKapucha() && !material.Kupiony )
            {
                Color myc = Color.white;
                myc.a = disabled_blend;
                disabled_blend = Mathf.Lerp(disabled_blend, 0.2f, 0.2f);
                renderer.material.SetColor("_Color", myc);
            }


            // Only strictly cheaper items ease back toward alpha 1; an item priced exactly at
            // getKapucha() matches neither branch and keeps its alpha.
            if (material.Cena < SaveGame.getKapucha())
            {
                Color myc = Color.white;
                myc.a = renderer.material.GetColor("_Color").a;
                myc.a = Mathf.Lerp(myc.a, 1.0f, 0.2f);
                renderer.material.SetColor("_Color", myc);
            }        
        }

        if (sold)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, 0.1f);

            // Scales by 0.9 each frame; starting from 1, it takes about 44 frames to reach 0.01
            // and be destroyed.
            if (transform.localScale.x <= 0.01f)
            {
                Destroy(this.gameObject);
            }
        }

        if (selected)
        {
            Color mycolor = Color.white;
            mycolor.a = selection_blend;
            selection_blend = Mathf.Lerp(selection_blend, 0.5f, 0.15f);
            this.renderer.material.SetColor("_Blend", mycolor );

            // selected stays true until the blend reaches 0.5, and while it does FocusText leaves
            // the caption colour alone.
            if (selection_blend >= 0.5f)
            {
                selected = false;
            }

        }

        if (unselected)
        {
            Color mycolor = Color.white;
            mycolor.a = selection_blend;
            selection_blend = Mathf.Lerp(selection_blend, 0.0f, 0.15f);
            this.renderer.material.SetColor("_Blend", mycolor);

            if (selection_blend <= 0.0f)
            {
                unselected = false;
            }

        }
		

	}

    void OnMouseEnter()
    {        
        focus = true;
        FocusText(true);
    }

    void OnMouseOver()
    {
       if (!focus)
       {
           FocusText(true);
       }

        focus = true;
    }

    void OnMouseExit()
    {
        focus = false;
        FocusText(false);
    }

    public void Sold()
    {
        // Marks the material bought under "ItemKupiony" plus its id (id 12 gives "ItemKupiony12"),
        // deducts its Cena, and starts the shrink-and-destroy animation.
        PlayerPrefs.SetInt("ItemKupiony" + material.id.ToString(), 1);
        SaveGame.changeKapucha(-material.Cena);
        sold = true;
        selected = false;
        unselected = false;
    }

    /// <summary>
    /// Same removal animation as Sold, without saving or charging.
    /// </summary>
    public void DeleteItem()
    {
        sold = true;
        selected = false;
        unselected = false;
    }

    public void setName(string name)
    {
        Podpis.text =  name;
    }

    public void setCena(int cena)
    {
        Podpis.text = String.Format(orginal_podpis, cena);
    }

    public void setMaterial(Materialy new_material)
    {
        material = new_material;
    }

    public Materialy getZnaczek()
    {
        return material;
    }

    public void FocusText(bool mode)
    {
        TextSettings txt = (TextSettings)gameObject.GetComponent(typeof(TextSettings));
        if (!selected && txt)
        {
            if (mode)
                txt.mColor = FocusColor;
            else
                txt.mColor = DeselectColor;
        }
    }

    /// <summary>
    /// Clearing unselected stops any fade-out in progress, so the blend rises from its current
    /// value.
    /// </summary>
    public void Select()
    {
        TextSettings txt = (TextSettings)gameObject.GetComponent(typeof(TextSettings));
        if (txt)
        {
            txt.mColor = SelectColor;
        }

        selected = true;
        unselected = false;
    }

    public void Unselect()
    {
        TextSettings txt = (TextSettings)gameObject.GetComponent(typeof(TextSettings));
        if (txt)
        {
            txt.mColor = DeselectColor;
        }

        selected = false;
        unselected = true;
    }

}
