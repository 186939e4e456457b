/*
 * Keeps exactly one registered component of each subclass T, found in the open scenes or created
 * on first access through instance. Instantiate, SetInstance and Awake cooperate through the per-T
 * static fields state and m_Instance. The Instantiating state stops the Awake that AddComponent
 * triggers from registering the new object early. The exiting and pausing flags live in
 * SingletonGlobals, so they are shared by every T. Once exiting is set during shutdown, accessible
 * returns false and access returns null instead of spawning objects. Subclasses tune behaviour by
 * overriding instanceable, persistent and OnInstantiated.
 */
using UnityEngine;
using System.Linq;

using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Type = System.Type;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
	/// <summary>
	/// Stored per closed type T, like m_Instance. Disabled is set only when an auto-created
	/// component reports instanceable as false.
	/// </summary>
	public static State state { get; private set; }

	static T m_Instance;
	
	public static T instance
	{
		get
		{
			// Finds or creates the instance on demand, but can still return null when none exists
			// and creation is blocked.
			Instantiate();
			return m_Instance;
		}
	}

	public static bool instantiated
	{
		get { return state == State.Instantiated; }
	}

	public static bool disabled
	{
		get { return state == State.Disabled; }
	}

	public bool isInstance
	{
		get { return this == m_Instance; }
	}
	
	public static void Instantiate()
	{
		// AddComponent below runs Awake at once. Awake calls SetInstance without force, which does
		// nothing while the state is Instantiating, so the forced SetInstance at the end is what
		// registers the object.
		if (m_Instance == null && state == State.Uninitialized)
		{
			state = State.Instantiating;

			// First see if it's been instantiated in the scene
			T instance = FindObjectOfType(typeof(T)) as T;

			if (instance)
			{
				Log("Found instance in scene: " + instance);
			}

			// If not then create one (assuming the instance is accessible from within the current thread)
			if (instance == null)
			{
				if (accessible)
				{
					GameObject go = new GameObject(typeof(T).Name);
					instance = go.AddComponent<T>();

					if (instance)
					{
						if (!instance.instanceable)
						{
							state = State.Disabled;

							LogWarning("Accessing non-instantiated, non-instanceable");

							// Use destroy safe since instance hasn't fully initialized
							DestroySafe(go);

							return;
						}

						// In edit mode the created object is hidden and left out of saved scenes.
						if (!Application.isPlaying)
						{
							go.hideFlags = HideFlags.HideAndDontSave;
						}

						Log("Created new instance: " + instance);
					}
				}
			}

			// Resetting to Uninitialized lets a later access try again. The forced SetInstance
			// with null then changes nothing, because m_Instance is already null.
			if (instance == null)
			{
				state = State.Uninitialized;
			}

			SetInstance(instance, true);
		}
	}

	static void SetInstance(T value, bool force = false)
	{
		if (m_Instance != value)
		{
			if (force || state == State.Uninitialized)
			{
				m_Instance = value;

				if (m_Instance)
				{
					// DontDestroyOnLoad applies only to root objects, so the instance is first
					// detached from any parent.
					if (m_Instance.persistent && Application.isPlaying)
					{
						m_Instance.transform.SetParent(null);
						DontDestroyOnLoad(m_Instance);
					}

					state = State.Instantiated;

					m_Instance.OnInstantiated();
				}
				else
				{
					Log("Instance cleared");

					state = State.Uninitialized;
				}
			}
		}
	}
	
	public static bool pausing
	{
		get { return SingletonGlobals.pausing; }
		set { SingletonGlobals.pausing = value; }
	}

	public static bool exiting
	{
		get { return SingletonGlobals.exiting; }
		set { SingletonGlobals.exiting = value; }
	}

	public static bool accessible
	{
		get
		{
			// Exiting is cleared whenever the editor is not playing, so edit-mode access works
			// again after play mode stops.
			exiting = exiting && Application.isPlaying;

			return !disabled && !exiting;
		}
	}
	
	public static bool Enable()
	{
		if (accessible)
		{
			// Reading instance may find or create the singleton as a side effect.
			T singleton = instance;

			if (singleton == null)
			{
				return false;
			}

			singleton.enabled = true;

			return true;
		}

		return false;
	}

	public static bool Disable()
	{
		if (accessible)
		{
			T singleton = instance;

			if (singleton == null)
			{
				return false;
			}

			singleton.enabled = false;

			return true;
		}

		return false;
	}

	public static void Destroy()
	{
		if (m_Instance != null)
		{
			DestroySafe(m_Instance.gameObject);
		}
	}

	static void DestroySafe(GameObject gameObject)
	{
		// Destroy is deferred to the end of the frame and only allowed in play mode; edit mode
		// needs DestroyImmediate.
		if (Application.isPlaying)
		{
			Destroy(gameObject);
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}
	
	void Awake()
	{
		bool setInstance = true;

		if (m_Instance != null)
		{
			if (m_Instance != this)
			{
				// In play mode a second copy destroys itself and the earlier one stays registered.
				if (Application.isPlaying)
				{
					LogWarning("Redundant instance: " + this + ", removing and keeping previous: " + m_Instance, m_Instance.gameObject);
					DestroySafe(gameObject);
					setInstance = false;
				}
				else
				{
					Debug.LogWarning("Redundant instance: " + this + ", assigning reference to newly created.  May need to clean up previous instance: " + m_Instance, m_Instance.gameObject);
				}
			}
		}

		if (setInstance)
		{
			T instance = gameObject.GetComponent<T>();

			SetInstance(instance);
			
			Log("Awakening instance: " + this);
		}
		
		exiting = false;
	}
	
	protected virtual void OnInstantiated() {}
	
	protected virtual void OnApplicationPause(bool pause)
	{
		pausing = pause;
	}
	
	protected virtual void OnApplicationFocus(bool focus) {}

	protected virtual void OnDestroy()
	{
		if (!exiting)
		{
			Log("Destroying instance: " + this);

			// A persistent instance destroyed in play mode sets exiting, so accesses during
			// teardown don't create a replacement.
			exiting = persistent && Application.isPlaying;
		}
		
		if (m_Instance == this)
		{
			m_Instance = null;
			state = State.Uninitialized;
		}
	}
	
	protected virtual void OnApplicationQuit()
	{
		if (!exiting)
		{
			Log("Application quiting for instance: " + this);

			// From here on accessible is false, and instance no longer creates new objects.
			exiting = Application.isPlaying;
		}
	}
	
	protected virtual bool instanceable { get { return true; } }
	
	protected virtual bool persistent { get { return false; } }
	
	static string FormatLog(string message)
	{
		return "Singleton<" + typeof(T) + ">  |  " + message;
	}

	static void Log(string message)
	{
	}

	static void LogWarning(string message, GameObject highlight = null)
	{
		if (highlight == null)
		{
			highlight = m_Instance ? m_Instance.gameObject : null;
		}
		
		Debug.LogWarning(FormatLog(message), highlight);
	}

	public enum State
	{
		Uninitialized = 0,
		Instantiating,
		Instantiated,
		Disabled,
	}
}
