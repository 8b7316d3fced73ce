// The request hub under its second name (the world boss screens use this one).
public class RaldaRia : DungRequestBehaviour
{
}
