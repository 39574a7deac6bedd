/*
 * Ad placement codes, where CUSTOM at 0 is also the default value.
 */
namespace AudienceNetwork {
  public enum AdPosition {
    CUSTOM = 0,
    TOP = 1,
    BOTTOM = 2
  }
}
