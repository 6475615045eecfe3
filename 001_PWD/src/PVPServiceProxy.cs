/*
 * Builds the PVP endpoint prefix from the stored remote web service's configured base address.
 */
using UnityEngine;

public class PVPServiceProxy {
    private RemoteWebService _remoteWebService;
    public PVPServiceProxy(RemoteWebService remoteWebService) {
        _remoteWebService = remoteWebService;
    }
    private string BASE_URL {
      get {
        // Plain concatenation, so BaseUrl must end with its own slash.
        return _remoteWebService.Config.BaseUrl + "PVPService/";
      }
    }
}
