/*
 * Rewarded video error callbacks: the public one gets the message, and the internal one adds an
 * int id.
 */
namespace AudienceNetwork
{
  public delegate void FBRewardedVideoAdBridgeErrorCallback(string error); 
  delegate void FBRewardedVideoAdBridgeErrorExternalCallback(int uniqueId, string error); 
}
