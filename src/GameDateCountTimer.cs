/// <summary>
/// Only TimerTest's unused field names this type.
/// </summary>
public class GameDateCountTimer
{
}
