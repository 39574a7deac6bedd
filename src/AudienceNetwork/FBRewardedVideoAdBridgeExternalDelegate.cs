/*
 * Internal rewarded video callback that takes only an int unique id.
 */
namespace AudienceNetwork
{
  delegate void FBRewardedVideoAdBridgeExternalCallback(int uniqueId);
}
