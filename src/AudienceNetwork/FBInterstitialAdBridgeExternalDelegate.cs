/*
 * Internal interstitial callback that takes only an int unique id.
 */
namespace AudienceNetwork
{
  delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);
}
