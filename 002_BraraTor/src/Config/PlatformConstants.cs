namespace BraraTor
{
    /// <summary>
    /// Fixed values of the app's own screens. The development login is empty in this build, so
    /// the login page starts blank.
    /// </summary>
    public static class PlatformConstants
    {
        public const string LOGIN_DEVELOPMENT_USERNAME = "";
        public const string LOGIN_DEVELOPMENT_PASSWORD = "";

        /// <summary>
        /// Where password reset requests are mailed.
        /// </summary>
        public const string ADMIN_EMAIL = "admin@example.org";

        public const string HEADER_MENU_TEXT_COLOR = "#FFFFFF";
    }
}
