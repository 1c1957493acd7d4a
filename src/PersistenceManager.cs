/*
 * Holds the static game persistence and server connection, and makes sure one PersistenceManager
 * from the GlobalManager prefab exists before settings are loaded.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using Assets.Code.Model.Persistence;
using RentaBex.Bang.Logic;
using RentaBex.WelviNor.Plugin.Network;
using System.Collections;

public class PersistenceManager : SerializedMonoBehaviour
{
    [ShowInInspector]
    public static BangPersistence Persistence = new BangPersistence();
    public static ServerConnection ServerConnection;

    private static PersistenceManager _instance;

    private void OnEnable()
    {
        _instance = this;
        // Keeps the manager's parent object alive across scene loads, so the component must sit
        // under a parent.
        DontDestroyOnLoad(this.transform.parent.gameObject);
    }

    /// <summary>
    /// Reuses the registered instance or one found in the scene. Only when there is none is the
    /// prefab loaded synchronously from Resources and instantiated. Settings are reloaded on every
    /// call.
    /// </summary>
    public static void Init()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<PersistenceManager>();
            if (_instance == null)
            {
                _instance = (Instantiate(Resources.Load("Prefab/GlobalManager")) as GameObject).GetComponentInChildren<PersistenceManager>();
                Debug.developerConsoleVisible = false;
            }
        }
        Persistence.LoadSettings();
    }

    /// <summary>
    /// Does the same as Init but loads the prefab asynchronously, so it must be run as a coroutine.
    /// Settings load only after the instance exists.
    /// </summary>
    public static IEnumerator InitAsync()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<PersistenceManager>();
            if (_instance == null)
            {
                ResourceRequest loadGlobalManager = Resources.LoadAsync("Prefab/GlobalManager");
                yield return loadGlobalManager;
                _instance = (Instantiate(loadGlobalManager.asset) as GameObject).GetComponentInChildren<PersistenceManager>();
            }
        }
        Persistence.LoadSettings();
    }
}
