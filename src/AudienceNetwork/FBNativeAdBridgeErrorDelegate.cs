/*
 * Native ad error callbacks: the public one gets the message, and the internal one adds an int id.
 */
namespace AudienceNetwork
{
  public delegate void FBNativeAdBridgeErrorCallback(string error);
  delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error); 
}
