/*
 * Parameterless public callback type for native ad bridge notifications.
 */
namespace AudienceNetwork
{
  public delegate void FBNativeAdBridgeCallback(); 
}
