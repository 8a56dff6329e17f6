/*
 * Serializable struct for one network entry: MAC, SSID, channel, security, RSSI, center frequency,
 * location and placed flag.
 */
using System.Management;

namespace BrariVio.LocationTracking{
[System.Serializable]
public struct AP{
public bool IsPlaced;
public Location location;
public string MacAddress;
public string SSID;
public int Channel;
public string Security;
public int RSSI;
public int CenterFreq;
}
}
