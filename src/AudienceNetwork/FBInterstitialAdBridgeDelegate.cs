/*
 * Parameterless public callback type for interstitial bridge notifications.
 */
namespace AudienceNetwork
{
  public delegate void FBInterstitialAdBridgeCallback(); 
}
