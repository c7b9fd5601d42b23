using UnityEngine;
using System;

[ExecuteInEditMode()]
public class Platform : MonoBehaviour
{
	public static Platform instance;
	
	//aspect calculated on base of actual screen dimensions
	public double aspect;
	//picked aspect, that is one from the list closest to aspect
	public double pickedAspect;
	
	public GameObject potteryLogoFull;
	public GameObject potterylogoDemo;
	
	bool initLogo;
	
	float oldTime;
	
	/// <summary>
	/// Works out the aspect in Awake so other scripts can read PickedAspect during their own Start.
	/// </summary>
	void Awake()
	{
		Application.targetFrameRate=50;
		initLogo=false;
		CalcAspect();
	}
	
	void InitLogo()
	{
		// Retries every frame until SaveGame exists, then shows the demo or full logo once.
		if(SaveGame.instance)
		{
		if(SaveGame.instance.Demo)
		{
			if(potterylogoDemo)
			{
				potterylogoDemo.SetActiveRecursively(true);
			}
			if(potteryLogoFull)
			{
				potteryLogoFull.SetActiveRecursively(false);
			}
		}
		else
		{
			if(potterylogoDemo)
			{
				potterylogoDemo.SetActiveRecursively(false);
			}
			if(potteryLogoFull)
			{
				potteryLogoFull.SetActiveRecursively(true);
			}
		}
			initLogo=true;
		}
	}
	void Update()
	{
		if(!initLogo)
		{
			InitLogo();
		}
		// Only a changed screen is worked out again, so an aspect set for a preview stays.
		if(aspect!=(double)Screen.height/(double)Screen.width)
			CalcAspect();
	}
	
	void CalcAspect()
	{
		// Height over width: 480x320 portrait gives 1.5, landscape gives 0.67.
		aspect=(double)Screen.height/(double)Screen.width;
		
		pickedAspect=System.Math.Round(aspect,2);
		double rounded=pickedAspect;
		
		// The list must stay sorted ascending for the nearest-value search below.
		double[] list=new double[]{0.56,0.5875,0.62,0.67,0.75,   1.33, 1.50, 1.60, 1.67, 1.71, 1.78};
		
		for(int i=0;i<list.Length;i++)
		{
			if(rounded>list[i])
			{
				pickedAspect=list[i];
			}
			else
			{
				// Picks whichever neighbour is nearer; ties keep the lower one. 1.55 becomes 1.50,
				// 1.56 becomes 1.60. Below 0.56 it is 0.56, above 1.78 it stays 1.78.
				if(i==0 || list[i]-rounded<rounded-pickedAspect)
				{
					pickedAspect=list[i];
				}
				break;
			}
		}
	}
	
	public static Platform Instance
	{
        get
        {
            // Lazy lookup, so scripts running before Awake or in edit mode still find the
            // component.
            if (instance == null)
            {
                instance = (Platform)FindObjectOfType(typeof(Platform));
                if (instance == null)
                {
                        throw new NullReferenceException("Brak singletonu platformy!");
                }
            }
            return instance;
        }
	}

    public static double PickedAspect
    {
        get
        {
            return Instance.pickedAspect;
        }
        set
        {
            // Writes are allowed only in the editor, for previewing layouts; in a built game they
            // throw.
            if (Application.isEditor)
            {
                Instance.pickedAspect = value;
            }
            else
            {
                throw new InvalidOperationException("Tylko w edit mode!");
            }
        }
    }
}
