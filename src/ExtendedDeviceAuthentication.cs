/*
 * Device authentication request whose SetId replaces the deviceId with one the caller chooses and
 * returns the request so calls can be chained.
 */
using System.Collections.Generic;
using GameSparks.Api.Requests;
public class ExtendedDeviceAuthentication : DeviceAuthenticationRequest
{
  public ExtendedDeviceAuthentication() { }
  
  public ExtendedDeviceAuthentication SetId(string id)
  {
    Dictionary<string, object> jsonData = (Dictionary<string, object>)JSONData;
    // Removing the key first lets Add succeed when the key already exists.
    jsonData.Remove("deviceId");
    jsonData.Add("deviceId", id);
    return this;
  }   
  

}
