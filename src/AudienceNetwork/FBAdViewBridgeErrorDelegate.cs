/*
 * Error callbacks: the public one takes a message, and the internal one puts an int id before it.
 */
namespace AudienceNetwork
{
  public delegate void FBAdViewBridgeErrorCallback(string error);

  delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);
}
