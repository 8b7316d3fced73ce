// A countdown's tick: the seconds left.
public delegate void CountDownEvent(int seconds);
