/*
 * Parameterless public callback type for rewarded video bridge notifications.
 */
namespace AudienceNetwork
{
  public delegate void FBRewardedVideoAdBridgeCallback(); 
}
