namespace IxreLio.DORMELIASettings
{
    /// <summary>
    /// The launcher's colours, shared by its windows and controls.
    /// </summary>
    public static class AppearanceSettings
    {
        public static Color MainColor => Color.FromArgb(32, 32, 32);
        public static Color MainWndColor => Color.FromArgb(32, 32, 32);
        public static Color ButtonMain => Color.FromArgb(32, 150, 253);
        public static Color Frame => Color.FromArgb(32, 150, 253);
        public static Color DisabledTextColor => Color.FromArgb(128, 128, 128);
        public static Color MainMenuGradientStart => Color.FromArgb(32, 150, 253);
        public static Color MainMenuGradientEnd => Color.FromArgb(16, 75, 127);

        /// <summary>
        /// The bottom panel's height as a multiple of the version label's height.
        /// </summary>
        public static double PanelRatio => 2.5;

        /// <summary>
        /// Shifts every channel by the same amount, clamped to 0..255: 230 + 40 gives 255.
        /// </summary>
        public static Color Build(Color color, int shift)
        {
            return Color.FromArgb(color.A, Clamp(color.R + shift), Clamp(color.G + shift), Clamp(color.B + shift));
        }

        static int Clamp(int v) => v < 0 ? 0 : (v > 255 ? 255 : v);
    }
}
