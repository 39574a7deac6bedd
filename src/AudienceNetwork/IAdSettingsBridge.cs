/*
 * Internal settings contract for test devices, a URL prefix, child-directed and debug flags, plus
 * a bidder token getter.
 */
namespace AudienceNetwork
{
  interface IAdSettingsBridge
  {
    void addTestDevice(string deviceID);
    void setUrlPrefix(string urlPrefix);
    void setIsChildDirected(bool childDirected);
    void setDebugBuild(bool isDebug);
    string getBidderToken();
  }
}
