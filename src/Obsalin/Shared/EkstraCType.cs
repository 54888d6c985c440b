namespace Obsalin.Shared
{
    /// <summary>
    /// The kinds of process a session can be left in.
    /// </summary>
    public class EkstraCType
    {
        public static readonly EkstraCType Links = new EkstraCType("Links");

        public string Value { get; }

        private EkstraCType(string value)
        {
            Value = value;
        }
    }
}
