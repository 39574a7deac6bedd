/*
 * Interstitial error callbacks: the public one takes the message, and the internal one also takes
 * an int id.
 */
namespace AudienceNetwork
{
  public delegate void FBInterstitialAdBridgeErrorCallback(string error); 
  delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error); 
}
