/*
 * Two value types hold user data: a string value with its update time and private flag, and a
 * bundle keying such entries by string alongside three integer counters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// As a struct, an entry read from the dictionary is a copy, so edits must be stored back under its
/// key.
/// </summary>
public struct CloudStorageUserData
{
    private string value;

    public string Value
    {
        get { return value; }
        set { this.value = value; }
    }
    
    private DateTime lastUpdated;

    public DateTime LastUpdated
    {
        get { return lastUpdated; }
        set { lastUpdated = value; }
    }

    public bool isPrivate;
}

public struct CloudStorageCombinedUserData{

    /// <summary>
    /// A default instance leaves this null, so a dictionary must be assigned before entries are
    /// added.
    /// </summary>
    public Dictionary<string, CloudStorageUserData> UserData { get; set; }

    public int Capital { get; set; }

    public int Sweat { get; set; }

    public int Hearts { get; set; }

}
