/*
 * Internal ad view callback that takes only an int unique id.
 */
namespace AudienceNetwork
{
  delegate void FBAdViewBridgeExternalCallback(int uniqueId);
}
