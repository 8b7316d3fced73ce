namespace BraroTo.Data
{
    // A saved game on the server: the owner's id and the SyncData as JSON.
    public class SavedData
    {
        public string id { get; set; }
        public string data { get; set; }
    }
}
