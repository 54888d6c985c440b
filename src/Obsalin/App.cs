using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace Obsalin
{
    public static class App
    {
        /// <summary>Forms whose texts follow the UI language.</summary>
        public static readonly List<Form> TranslateForms = new List<Form>();

        public static void Debug(string message, string type)
        {
            // Type is passed as the trace category, so listeners write it as "type: message".
            Trace.WriteLine(message, type);
        }
    }

    public class BaseConfig<T> where T : BaseConfig<T>, new()
    {
        /// <summary>
        /// Each closed T has its own Current, built with the parameterless constructor; assigning
        /// it replaces the instance every reader of T.Current sees.
        /// </summary>
        public static T Current { get; set; } = new T();
    }

    /// <summary>
    /// The UI texts, in English.
    /// </summary>
    public class CT : BaseConfig<CT>
    {
        /// <summary>
        /// These English defaults hold only until CT.Current is replaced by another instance.
        /// </summary>
        public string Start { get; set; } = "Start";
        public string Stop { get; set; } = "Stop";
        public string Options { get; set; } = "Options";
        public string Filters { get; set; } = "Filters";
        public string Login { get; set; } = "Login";
        public string Username { get; set; } = "Username";
        public string Password { get; set; } = "Password";
        public string IsSaveOnlyHasPhone { get; set; } = "Save only results that have a phone";
        public string Interval { get; set; } = "Interval";
        public string GetDetail { get; set; } = "Get detail";
        public string GetList { get; set; } = "Get list";
        public string NextPage { get; set; } = "Next page";
        public string Seconds { get; set; } = "seconds";
        public string FilterBlockedUrls { get; set; } = "Blocked URLs (joined by ⣁)";
        public string ResetDefault { get; set; } = "Reset to default";
        public string PhoneInitial { get; set; } = "phone initials to keep";
        public string DuplicateData { get; set; } = "duplicate data";
        public string Completed { get; set; } = "Completed";
    }
}
