namespace RENNOTIA
{
    public enum EmLanguage
    {
        chs,

        cht,

        en,
    }
    public class NLanguageE0
    {
        /// <summary>
        /// Shared static selection read by every call to Get, so setting it changes all later
        /// results; it starts as chs.
        /// </summary>
        public static EmLanguage C = EmLanguage.chs;
        public static string Get()
        {
            switch(C)
            {
                case EmLanguage.chs : return "<unreadable 0>";
                case EmLanguage.cht : return "<unreadable 10>";
                case EmLanguage.en : return "<unreadable 20>";
            }
            // Reached only when C holds a value outside the three declared members, such as an
            // integer cast to EmLanguage.
            return string.Empty;
        }
    }
}
