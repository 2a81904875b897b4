namespace BraraTor.Common
{
    /// <summary>
    /// Names of the analytics events the app's own screens record.
    /// </summary>
    public static class GlobalConsts
    {
        public const string ANALYTIC_LOGIN_BTN_CLICK = "LoginButtonClicked";
    }
}
