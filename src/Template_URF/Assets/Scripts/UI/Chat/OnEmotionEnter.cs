// Called with the code of the emotion the player picked.
public delegate void OnEmotionEnter(string code);
