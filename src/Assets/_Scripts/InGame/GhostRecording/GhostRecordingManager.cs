/*
 * Holds ghost recordings as a string-keyed dictionary kept in the ghostRecordings data file. Awake
 * must run before Start, because Start loads through the DataManager that Awake creates. Edits
 * stay in memory until UpdateRecordings saves the whole dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class GhostRecordingManager
{
    #region Fields
    private DataManager _dataManager;
    public Dictionary<string, string> _ghostRecordings;
    #endregion Fields
    private _GC _GC;

    #region Start methods

    public void Awake()
    {
        _dataManager = new DataManager("ghostRecordings");
        _ghostRecordings = new Dictionary<string, string>();
    }

    public void Start()
    {
        _GC = _GC.instance;
        loadGhostRecordings();
    }
    #endregion Start methods
    private void loadGhostRecordings()
    {
        _ghostRecordings = _dataManager.Load<Dictionary<string, string>>();
        // Load yields null when the file is missing or unreadable, so the manager starts with an
        // empty set.
        if (_ghostRecordings == null)
        {
            _ghostRecordings = new Dictionary<string, string>();
        }
    }

    public void clearRecordings()
    {
        _ghostRecordings = new Dictionary<string, string>();
        UpdateRecordings();
    }

    public void RemoveRecording(int index)
    {
        // Keys are the index as decimal text, so index 3 matches the key "3".
        if (_ghostRecordings.ContainsKey(index.ToString()))
        {
            _ghostRecordings.Remove(index.ToString());
        }
    }

    public void UpdateRecordings()
    {
        _dataManager.Save(_ghostRecordings);
    }
}
