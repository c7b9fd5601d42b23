using UnityEngine;



public class SingletonBase : MonoBehaviour
{
	protected virtual void Start() {}
}

/// <summary>
/// Generic MonoBehaviour singleton; the first instance wins, and later ones destroy their whole
/// GameObject.
/// </summary>
public class TSingleton< T > : SingletonBase where T : class
{

	public static T singleton
	{
		get
		{
		 
			// Accessing the singleton with none in the scene creates a new GameObject carrying T.
			if ( ms_Singleton == null ) 
			{
				InstantiateMissingSingleton( typeof(T) );
			}
			
			
			return ms_Singleton;
			
		}
			
	}

	
	#region UNITY METHODS
	
	protected virtual void Awake()
	{
		//Check if there is already an instance of this singleton.
		if( ms_Singleton == null )
			//if not, set it to this.
			ms_Singleton = this as T;
		//Else Destroy the object, 
		else if( ms_Singleton != ( this as T ) ) {
			
			Debug.LogWarning("UWAGA ISTNIEJE JUZ SINGLETON TYPU "+ms_Singleton.GetType().Name+" W OBIEKCIE "+
			                 (ms_Singleton as MonoBehaviour).gameObject.name +". USUWAM OBIEKT "+gameObject.name );
			Destroy(gameObject);
			
		}
	}
	
	/// <summary>
	/// Sealed so subclasses use SingletonStart instead of overriding Start.
	/// </summary>
	protected override sealed void Start()
	{
		SingletonStart();
	}
	
	protected virtual void SingletonStart() {}
	
	/// <summary>
	/// Only the registered instance clears the slot; destroyed duplicates leave it intact.
	/// </summary>
	protected virtual void OnDestroy()
	{
		//Check if destroyed object is singleton
		if( ms_Singleton == ( this as T ) )
			//Set it to null
			ms_Singleton = null;
	}
	
	#endregion
	
	#region PRIVATE METHODS
	
	/// <summary>
	/// This is a hacking function for testing purposes, when running scene that doesn't have Singleton inside.
	/// </summary>
	
	private static void InstantiateMissingSingleton( System.Type myType )
	{
		GameObject singletonGO = new GameObject();
		
		// Awake on the added component runs and assigns ms_Singleton before the getter returns.
		singletonGO.AddComponent(typeof(T));
		
		singletonGO.name = typeof(T).Name;
		
		
		
		Debug.LogWarningFormat("UWAGA SINGLETON -> {0} -> TWORZONY W CZASIE GRY !!!!!!!!!!!!!!", myType );
	}
	#endregion
	
	#region PROPERTIES
	public static bool IsSingletonCreated
	{
		get
		{
			return ms_Singleton != null;
		}
	}
	#endregion
	
	#region STATIC MEMBERS
	private static T ms_Singleton;
	#endregion
}
