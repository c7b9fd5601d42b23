/*
 * Keeps a separate local position and scale for each screen aspect that Platform can pick.
 * Whenever Platform.PickedAspect changes, it applies the matching pair and then sends
 * RefreshAspectRatio to the object's components. On first use, every slot is seeded with the
 * current transform. Save writes the current transform back into the active aspect's slot, which
 * together with ExecuteInEditMode lets each layout be tuned in the editor. With moveOnBaner set,
 * the object is also shifted along z when the ad banner is shown or hidden.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class IPadTransform : MonoBehaviour
{
	
	/// <summary>
	/// Last aspect applied by SwitchTo. It starts at 0, which differs from any picked aspect, so
	/// the first Update after initializing applies the layout.
	/// </summary>
	double current_aspect;
	
	[System.Serializable]
	public class Data
	{
		public Vector3 origScale;
		public Vector3 origPosition;
	}
	
	/// <summary>
	/// One slot per value in Platform's aspect list. The exact == comparisons below work because
	/// Platform picks PickedAspect from those same literals.
	/// </summary>
	public Data Aspect_0_56;
	public Data Aspect_0_5875;
	public Data Aspect_0_62;
	public Data Aspect_0_67;
	public Data Aspect_0_75;
	public Data Aspect_1_33;
	public Data Aspect_iPad_1_33;
	public Data Aspect_1_50;
	public Data Aspect_iPod_1_50;
	public Data Aspect_1_60;
	public Data Aspect_1_67;
	public Data Aspect_1_71;
	public Data Aspect_1_78;
	
	/// <summary>
	/// Serialized with the component, so the seeding in Initialize happens once for the saved
	/// object rather than on every load. It is not shown in the inspector.
	/// </summary>
	[HideInInspector]
	public bool first_time;


    /// <summary>
    /// Not serialized, so it is false again after each load; SwitchTo and Save do nothing until
    /// Initialize sets it.
    /// </summary>
    bool initialized=false;
	
	
	public bool moveOnBaner;
	private bool baner_visible=false;
	
	/// <summary>
	/// Z offset that getLocalPos adds while the banner is visible.
	/// </summary>
	private float banerDist=-0.5f;
	
	void Initialize()
	{
		// Copies the present transform into all 13 slots, so a new component starts with the same
		// layout for every aspect.
		if(!first_time)
		{
			first_time=true;
			Aspect_0_56.origPosition=transform.localPosition;
			Aspect_0_56.origScale=transform.localScale;
			
			Aspect_0_5875.origPosition=transform.localPosition;
			Aspect_0_5875.origScale=transform.localScale;
			
			Aspect_0_62.origPosition=transform.localPosition;
			Aspect_0_62.origScale=transform.localScale;
			
			Aspect_0_67.origPosition=transform.localPosition;
			Aspect_0_67.origScale=transform.localScale;
			
			Aspect_0_75.origPosition=transform.localPosition;
			Aspect_0_75.origScale=transform.localScale;
			
			Aspect_1_33.origPosition=transform.localPosition;
			Aspect_1_33.origScale=transform.localScale;
			
			Aspect_iPad_1_33.origPosition=transform.localPosition;
			Aspect_iPad_1_33.origScale=transform.localScale;
			
			Aspect_1_50.origPosition=transform.localPosition;
			Aspect_1_50.origScale=transform.localScale;
			
			Aspect_iPod_1_50.origPosition=transform.localPosition;
			Aspect_iPod_1_50.origScale=transform.localScale;
			
			Aspect_1_60.origPosition=transform.localPosition;
			Aspect_1_60.origScale=transform.localScale;
			
			Aspect_1_67.origPosition=transform.localPosition;
			Aspect_1_67.origScale=transform.localScale;
			
			Aspect_1_71.origPosition=transform.localPosition;
			Aspect_1_71.origScale=transform.localScale;
			
			Aspect_1_78.origPosition=transform.localPosition;
			Aspect_1_78.origScale=transform.localScale;
		}
        initialized = true;
    }
	
	// Update is called once per frame
	void Update()
	{
        // Initialize must run before SwitchTo, which ignores calls until initialized is true.
        if (!initialized)
        {
            Initialize();
        }
		if(current_aspect!=Platform.PickedAspect)
		{
			SwitchTo(Platform.PickedAspect);
		}
		if(moveOnBaner)
		{
			if(iADs.instance!=null)
			{
				// Reacts only when banner visibility changes, not every frame, and recomputes the
				// position from the active aspect's slot.
				if(iADs.instance.BanerVisible!=this.baner_visible)
				{ 
					this.baner_visible=iADs.instance.BanerVisible;
					this.transform.localPosition=getLocalPos();
				}
			}
		}
	}
	
	public Vector3 getLocalPos()
	{
		Vector3 localPos=Vector3.zero;
		
		// The result starts from Vector3.zero, which is kept only if the picked aspect matches
		// none of these values. The 1.33 and 1.50 cases read the plain slots.
		if(Platform.PickedAspect==0.56)
			localPos= Aspect_0_56.origPosition;
		
		if(Platform.PickedAspect==0.5875)
			localPos=Aspect_0_5875.origPosition;		
		
		if(Platform.PickedAspect==0.62)
			localPos=Aspect_0_62.origPosition;
		
		if(Platform.PickedAspect==0.67)
			localPos=Aspect_0_67.origPosition;
		
		if(Platform.PickedAspect==0.75)
			localPos=Aspect_0_75.origPosition;
		
		if(Platform.PickedAspect==1.33)
			localPos=Aspect_1_33.origPosition;
		
		if(Platform.PickedAspect==1.50)
			localPos=Aspect_1_50.origPosition;
		
		if(Platform.PickedAspect==1.60)
			localPos=Aspect_1_60.origPosition;
		
		if(Platform.PickedAspect==1.67)
			localPos=Aspect_1_67.origPosition;
		
		if(Platform.PickedAspect==1.71)
			localPos=Aspect_1_71.origPosition;
		
		if(Platform.PickedAspect==1.78)
			localPos=Aspect_1_78.origPosition;
		
		// For example, a stored position of (0,1,2) with the banner visible returns (0,1,1.5).
		if(moveOnBaner)
		{
			if(iADs.instance!=null)
			{
				if(iADs.instance.BanerVisible)
				{
					localPos+=new Vector3(0,0,banerDist);
				}
			}
		}
		return localPos;
	}
	
	public void SwitchTo(double pickedAspect)
	{
        // Each branch sets position and scale from one slot and sends RefreshAspectRatio.
        // DontRequireReceiver lets the message pass when no component handles it.
        if (initialized)
		{
			if(pickedAspect==0.56)
			{
				transform.localPosition =Aspect_0_56.origPosition;
				transform.localScale    =Aspect_0_56.origScale;
				gameObject.SendMessage("RefreshAspectRatio",SendMessageOptions.DontRequireReceiver);
			}
			if(pickedAspect==0.5875)
			{
				transform.localPosition =Aspect_0_5875.origPosition;
				transform.localScale    =Aspect_0_5875.origScale;
				gameObject.SendMessage("RefreshAspectRatio",SendMessageOptions.DontRequireReceiver);
			}
			if(pickedAspect==0.62)
			{
				transform.localPosition =Aspect_0_62.origPosition;
				transform.localScale    =Aspect_0_62.origScale;
				gameObject.SendMessage("RefreshAspectRatio",SendMessageOptions.DontRequireReceiver);
			}
			if(pickedAspect==0.67)
			{
				transform.localPosition =Aspect_0_67.origPosition;
				transform.localScale    =Aspect_0_67.origScale;
				gameObject.SendMessage("RefreshAspectRatio",SendMessageOptions.DontRequireReceiver);
			}
			if(pickedAspect==0.75)
			{
				transform.localPosition =Aspect_0_75.origPosition;
				transform.localScale    =Aspect_0_75.origScale;
				gameObject.SendMessage("RefreshAspectRatio",SendMessageOptions.DontRequireReceiver);
			}
			if(pickedAspect==1.33)
			{
				transform.localPosition =Aspect_1_33.origPosition;
				transform.localScale    =Aspect_1_33.origScale;
				gameObject.SendMessage("RefreshAspectRatio",SendMessageOptions.DontRequireReceiver);
			}
			if(pickedAspect==1.50)
			{
				transform.localPosition =Aspect_1_50.origPosition;
				transform.localScale    =Aspect_1_50.origScale;
				gameObject.SendMessage("RefreshAspectRatio",SendMessageOptions.DontRequireReceiver);
			}
			if(pickedAspect==1.60)
			{
				transform.localPosition =Aspect_1_60.origPosition;
				transform.localScale    =Aspect_1_60.origScale;
				gameObject.SendMessage("RefreshAspectRatio",SendMessageOptions.DontRequireReceiver);
			}
			if(pickedAspect==1.67)
			{
				transform.localPosition =Aspect_1_67.origPosition;
				transform.localScale    =Aspect_1_67.origScale;
				gameObject.SendMessage("RefreshAspectRatio",SendMessageOptions.DontRequireReceiver);
			}
			if(pickedAspect==1.71)
			{
				transform.localPosition =Aspect_1_71.origPosition;
				transform.localScale    =Aspect_1_71.origScale;
				gameObject.SendMessage("RefreshAspectRatio",SendMessageOptions.DontRequireReceiver);
			}
			if(pickedAspect==1.78)
			{
				transform.localPosition =Aspect_1_78.origPosition;
				transform.localScale    =Aspect_1_78.origScale;
				gameObject.SendMessage("RefreshAspectRatio",SendMessageOptions.DontRequireReceiver);
			}
            // Recorded even when no branch matched, so an unmatched aspect is not retried every
            // frame.
            current_aspect=pickedAspect;
        }
	}
	
	/// <summary>
	/// Stores the current transform into the slot of the active aspect.
	/// </summary>
	public void Save()
	{
        // Reads the active aspect from Platform, not from current_aspect; an aspect that matches
        // no slot stores nothing.
        if (initialized)
		{
			if(Platform.PickedAspect==0.56)
			{
				Aspect_0_56.origPosition=transform.localPosition;	
				Aspect_0_56.origScale   =transform.localScale;	
			}
			if(Platform.PickedAspect==0.5875)
			{
				Aspect_0_5875.origPosition=transform.localPosition;		
				Aspect_0_5875.origScale   =transform.localScale;	
			}
			if(Platform.PickedAspect==0.62)
			{
				Aspect_0_62.origPosition=transform.localPosition;
				Aspect_0_62.origScale   =transform.localScale;	
			}
			if(Platform.PickedAspect==0.67)
			{
				Aspect_0_67.origPosition=transform.localPosition;
				Aspect_0_67.origScale   =transform.localScale;	
			}
			if(Platform.PickedAspect==0.75)
			{
				Aspect_0_75.origPosition=transform.localPosition;
				Aspect_0_75.origScale   =transform.localScale;	
			}
			if(Platform.PickedAspect==1.33)
			{
				Aspect_1_33.origPosition=transform.localPosition;
				Aspect_1_33.origScale   =transform.localScale;	
			}
			if(Platform.PickedAspect==1.50)
			{
				Aspect_1_50.origPosition=transform.localPosition;
				Aspect_1_50.origScale   =transform.localScale;	
			}
			if(Platform.PickedAspect==1.60)
			{
				Aspect_1_60.origPosition=transform.localPosition;
				Aspect_1_60.origScale   =transform.localScale;	
			}
			if(Platform.PickedAspect==1.67)
			{
				Aspect_1_67.origPosition=transform.localPosition;
				Aspect_1_67.origScale   =transform.localScale;	
			}
			if(Platform.PickedAspect==1.71)
			{
				Aspect_1_71.origPosition=transform.localPosition;
				Aspect_1_71.origScale   =transform.localScale;	
			}
			if(Platform.PickedAspect==1.78)
			{
				Aspect_1_78.origPosition=transform.localPosition;
				Aspect_1_78.origScale   =transform.localScale;	
			}
		}
	}
}
