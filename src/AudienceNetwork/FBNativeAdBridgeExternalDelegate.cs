/*
 * Internal native ad callback that takes only an int unique id.
 */
namespace AudienceNetwork
{
  delegate void FBNativeAdBridgeExternalCallback(int uniqueId);
}
