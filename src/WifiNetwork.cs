/*
 * Wraps a Java object held in JavaObject and reads or writes its SSID, BSSID, FQDN, networkId and
 * priority fields by name through Unity's AndroidJavaObject Get and Set. The property and the
 * Read, Fetch, Write or Store methods for one field all use the same Java field name, so they act
 * the same. Each call goes to the Java object rather than to a cached value.
 */
using UnityEngine;

internal class WifiNetwork
{
    /// <summary>
    /// Must be assigned before any member is used, since every accessor dereferences it and a null
    /// reference throws NullReferenceException.
    /// </summary>
    public AndroidJavaObject JavaObject;

    public string BSSID
    {
        get { return JavaObject.Get<string>("BSSID"); }
        set { JavaObject.Set<string>("BSSID", value); }
    }

    public void WriteSsid(string value)
    {
        JavaObject.Set<string>("SSID", value);
    }

    public string ReadFqdn()
    {
        return JavaObject.Get<string>("FQDN");
    }

    public int NetworkId
    {
        // Java field names are matched exactly, so the camel-case networkId and priority differ
        // from the uppercase SSID and BSSID. A misspelled name is only caught at run time.
        get { return JavaObject.Get<int>("networkId"); }
        set { JavaObject.Set<int>("networkId", value); }
    }

    public string SSID
    {
        get { return JavaObject.Get<string>("SSID"); }
        set { JavaObject.Set<string>("SSID", value); }
    }

    public int Priority
    {
        get { return JavaObject.Get<int>("priority"); }
        set { JavaObject.Set<int>("priority", value); }
    }

    public string ReadBssid()
    {
        return JavaObject.Get<string>("BSSID");
    }

    public void WriteFqdn(string value)
    {
        JavaObject.Set<string>("FQDN", value);
    }

    public string FQDN
    {
        get { return JavaObject.Get<string>("FQDN"); }
        set { JavaObject.Set<string>("FQDN", value); }
    }

    public int ReadPriority()
    {
        return JavaObject.Get<int>("priority");
    }

    public string ReadSsid()
    {
        return JavaObject.Get<string>("SSID");
    }

    public int ReadNetworkId()
    {
        return JavaObject.Get<int>("networkId");
    }

    public void WriteNetworkId(int value)
    {
        JavaObject.Set<int>("networkId", value);
    }

    public void WriteBssid(string value)
    {
        JavaObject.Set<string>("BSSID", value);
    }

    public void WritePriority(int value)
    {
        JavaObject.Set<int>("priority", value);
    }

    public string FetchSsid()
    {
        return JavaObject.Get<string>("SSID");
    }

    public void StorePriority(int value)
    {
        JavaObject.Set<int>("priority", value);
    }

    public void StoreNetworkId(int value)
    {
        JavaObject.Set<int>("networkId", value);
    }
}
