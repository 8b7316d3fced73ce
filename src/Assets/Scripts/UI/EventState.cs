// The tournament's state: running, giving rewards, waiting for the next one; None when no tournament is known.
public enum EventState
{
    None,
    OnGoing,
    OnRewarding,
    Coming
}
