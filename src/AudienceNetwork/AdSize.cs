/*
 * Ad size choices are indices 0 to 2, so the heights appear only in the names.
 */
namespace AudienceNetwork
{
  public enum AdSize {
    BANNER_HEIGHT_50 = 0,
    BANNER_HEIGHT_90 = 1,
    RECTANGLE_HEIGHT_250 = 2
  }
}
