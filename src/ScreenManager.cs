/*
 * Keeps a persistent screen size and aspect and raises EventResolutionChanged when they are
 * re-measured. Update polls Screen.orientation; on a change it starts UpdateResolution, which
 * measures after the frame ends. That coroutine prefers Android display metrics and falls back to
 * Screen. The static getters initialise from Screen on first use, so they work even before Awake.
 */
using System.Collections;
using System;
using UnityEngine;

public class ScreenManager : TSingleton<ScreenManager>
{
	private static int		m_nWidth = 0;
	private static int		m_nHeight;
	private static float	m_fSystemWidth;
	private static float	m_fSystemHeight;
	private static float	m_fSystemAspect;
	private int m_nRotationID;

	public static event Action EventResolutionChanged;

	#region PROPERTIES

	public static float Width
	{	 
		get
		{	
		
			// A zero pixel width means Init has not run yet. Height checks the height field
			// instead.
			if ( m_nWidth == 0 )
			{
				Init();
			}	
			return m_fSystemWidth;
		}
	}

	public static float Height
	{	 
		get
		{
			if ( m_nHeight == 0 )
			{
				Init();
			}	
			return m_fSystemHeight;
		}
	}

	public static float Aspect
	{	 
		get
		{
			if ( m_nWidth == 0 )
			{
				Init();
			}	
			 
			return m_fSystemAspect;
		}
	}

	#endregion

	#region OVERWRITTEN METHODS
	
	protected override void Awake ()
	{
		base.Awake ();

		DontDestroyOnLoad(gameObject);

		Init();

		// The stored OS string starts empty, so both the first run and every OS change clear the
		// shader cache and record the new value.
		if (SystemInfo.operatingSystem != PlayerPrefs.GetString("OSVersion",  string.Empty)) 
		{
			PlayerPrefs.SetString("OSVersion", SystemInfo.operatingSystem);
			Handheld.ClearShaderCache();
		}
	}

	private static ScreenOrientation m_Orientation;
	private static DeviceOrientation m_DeviceOrientation;

	private void Update ()
	{
		
		if ( m_Orientation !=  Screen.orientation )
		{
			
			m_Orientation = Screen.orientation;
		 
			m_DeviceOrientation = Input.deviceOrientation;
			m_nWidth = Screen.width;
			m_nHeight = Screen.height;
			
 

			// Each orientation change gets a new ID, which is passed to its UpdateResolution
			// coroutine.
			m_nRotationID++;
			StartCoroutine( UpdateResolution(m_nRotationID) );
		 	 
		}

	}
	
	#endregion

	#region PRIVATE METHODS

	private static void Init()
	{
		m_fSystemWidth = m_nWidth = Screen.width;
		m_fSystemHeight = m_nHeight = Screen.height;
		// For example, 1080 by 1920 gives an aspect of 0.5625.
		m_fSystemAspect = m_fSystemWidth / m_fSystemHeight;
		m_Orientation = Screen.orientation;
	}

	#endregion
	
	#region PRIVATE METHODS
		
	private IEnumerator UpdateResolution( int nRotationID )
	{
	   
		// Measurement happens only after the current frame has finished rendering.
		yield return new WaitForEndOfFrame();

		float width			= 0f;
		float height		= 0f;
		
		if( Application.platform == RuntimePlatform.Android )
		{
			using( AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer") ) 
			{
				using ( AndroidJavaClass metricClass = new AndroidJavaClass("android.util.DisplayMetrics") )
				{
					using ( AndroidJavaObject metricsInstance = new AndroidJavaObject("android.util.DisplayMetrics") ) 
					{
						using( AndroidJavaObject activityInstance = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity") ) 
						{
							using( AndroidJavaObject windowManagerInstance = activityInstance.Call<AndroidJavaObject>("getWindowManager") ) 
							{
								using( AndroidJavaObject displayInstance = windowManagerInstance.Call<AndroidJavaObject>("getDefaultDisplay") ) 
								{
									// Fills a DisplayMetrics object from the current activity's
									// default display. The nested using blocks dispose every Java
									// handle.
									displayInstance.Call("getMetrics", metricsInstance);
									height  = metricsInstance.Get<int>("heightPixels");
									width   = metricsInstance.Get<int>("widthPixels");
									
									
								}
							}
						}
					}
				}
			}
		}
		
		
		// Non-Android platforms leave both values at 0, so Screen's size is used for them.
		if ( width <= 1 && height <= 1 ) 
		{
			width = Screen.width;
			height = Screen.height;
		}
		
		
		m_fSystemWidth = width;
		m_fSystemHeight = height;
		m_fSystemAspect = width / height;
		
		if ( EventResolutionChanged != null )
		{
			EventResolutionChanged();
		}

	}

	#endregion
}
