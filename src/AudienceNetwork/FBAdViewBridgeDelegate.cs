/*
 * Parameterless public callback type for ad view bridge notifications.
 */
namespace AudienceNetwork
{
  public delegate void FBAdViewBridgeCallback(); 
}
