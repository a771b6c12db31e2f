namespace Main {
    /// <summary>
    /// Shared run flag: SetPoint's sampling thread keeps adding points while Status is true.
    /// </summary>
    public class WrData {
        public static WrData Instance { get; } = new WrData();
        public volatile bool Status;
    }
}
