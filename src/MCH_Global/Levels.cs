namespace MCH_Global
{
    /// <summary>
    /// A level: its name in the list and the message it transmits.
    /// </summary>
    public class Levels
    {
        public string Name;
        public string Message;
    }
}
