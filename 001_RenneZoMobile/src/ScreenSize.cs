namespace RenneZo.Mobile
{
    /// <summary>
    /// Screen size in device-independent units, set by the platform at start. The iPhone X insets
    /// stay 0 on other devices.
    /// </summary>
    public static class ScreenSize
    {
        public static double ScreenWidth { get; set; }

        public static double ScreenHeight { get; set; }

        public static double IPhoneXTop { get; set; }

        public static double IPhoneXBottom { get; set; }
    }
}
