using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles a log.
/// </summary>
public class LogHandler : MonoBehaviour {

	//make it singleton
        public static LogHandler S = null;
        /// <summary>
        /// One JSON instance shared by every LogHandler.
        /// </summary>
        public static WyrmTale.JSON js = new WyrmTale.JSON();
        private string fileName = string.Empty;

        public string FileName { get { return fileName; } }

    void Awake()
    {
        // Each Awake overwrites S, so S points to the most recently awakened instance.
        S = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    void HandleLog(string condition, string stackTrace, LogType type)
    {
    }

    void OnDestroy()
    {
    }
}
