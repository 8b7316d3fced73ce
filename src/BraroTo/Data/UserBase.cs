namespace BraroTo.Data
{
    // A row of a server top list (shown by a BaseRankItem).
    public class UserBase
    {
    }
}
