using UnityEngine;


#if UNITY_WEBPLAYER
using System.Security.Cryptography;
#endif

using System.Collections.Generic;
using System;

[System.Serializable]
public class HfAssetBundleInfo
{

    public string name;
    public uint checksum;


    public HfAssetBundleInfo(string name, uint checksum)
    {

        this.name = name;
        this.checksum = checksum;
    }
}

[System.Serializable]
public class HfAssetBundleManifest
{

    public List<HfAssetBundleInfo> list;

    public HfAssetBundleManifest() { list = new List<HfAssetBundleInfo>(); }


    public bool Contains(HfAssetBundleInfo aBundle)
    {

        for (int i = 0; i < list.Count; i++)
        {
            if (aBundle.name == list[i].name)
            {
                if ((aBundle.checksum == list[i].checksum))
                {
                    return true;
                }
            }
        }
        return false;
    }
}


public class HfAssetBundleManager
{

    private static HfAssetBundleManifest manifest = null;

    public static HfAssetBundleManifest Manifest
    {
        get { return manifest; }
    }

    private static string GetPlatform()
    {

        return "Android";
    }
}
