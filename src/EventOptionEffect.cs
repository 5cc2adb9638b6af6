/// <summary>
/// An Effect subclass that adds nothing, so all three hooks do nothing.
/// </summary>
public class EventOptionEffect : Effect
{
}
