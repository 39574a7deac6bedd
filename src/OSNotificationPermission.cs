/// <summary>
/// Notification permission states: NotDetermined 0, Denied 1, Authorized 2.
/// </summary>
public enum OSNotificationPermission
{ 
  NotDetermined = 0,
  Denied = 1, 
  Authorized = 2,
}
