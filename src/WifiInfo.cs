/// <summary>
/// Stores a snapshot of Wi-Fi connection details in seven private fields with no validation or
/// conversion. Each field is reachable three ways: a property, a Get method and a Set method. Rssi
/// and bssid also have a Store method. Every route to a field reads or writes that same field, so a
/// value written through one is returned by the others. Until set, the string fields are null and
/// the numeric ones are zero. The ipAddress value is kept as a raw int exactly as given.
/// </summary>
internal class WifiInfo
{
    private string bssid;
    private string ssid;
    private string macAddress;
    private int linkSpeed;
    private int ipAddress;
    private int networkId;
    private int rssi;

    public string GetBssid()
    {
        return bssid;
    }

    public string GetMacAddress()
    {
        return macAddress;
    }

    public void SetBssid(string value)
    {
        bssid = value;
    }

    public string GetSsid()
    {
        return ssid;
    }

    public string SSID
    {
        get { return ssid; }
        set { ssid = value; }
    }

    public string BSSID
    {
        get { return bssid; }
        set { bssid = value; }
    }

    public int IpAddress
    {
        get { return ipAddress; }
        set { ipAddress = value; }
    }

    public int NetworkId
    {
        get { return networkId; }
        set { networkId = value; }
    }

    public void SetNetworkId(int value)
    {
        networkId = value;
    }

    public void SetLinkSpeed(int value)
    {
        linkSpeed = value;
    }

    public int GetRssi()
    {
        return rssi;
    }

    public int GetNetworkId()
    {
        return networkId;
    }

    public void SetRssi(int value)
    {
        rssi = value;
    }

    public void SetMacAddress(string value)
    {
        macAddress = value;
    }

    public int GetLinkSpeed()
    {
        return linkSpeed;
    }

    public int GetIpAddress()
    {
        return ipAddress;
    }

    public void SetIpAddress(int value)
    {
        ipAddress = value;
    }

    public string MacAddress
    {
        get { return macAddress; }
        set { macAddress = value; }
    }

    public int LinkSpeed
    {
        get { return linkSpeed; }
        set { linkSpeed = value; }
    }

    public int Rssi
    {
        get { return rssi; }
        set { rssi = value; }
    }

    public void StoreRssi(int value)
    {
        rssi = value;
    }

    public void SetSsid(string value)
    {
        ssid = value;
    }

    public void StoreBssid(string value)
    {
        bssid = value;
    }
}
