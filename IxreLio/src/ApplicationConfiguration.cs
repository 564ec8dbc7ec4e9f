namespace IxreLio
{
	internal static class ApplicationConfiguration
	{
		/// <summary>
		///  Initializes the application configuration.
		/// </summary>
		public static void Initialize()
		{
			// To customize application configuration such as set high DPI settings or default font,
			// see https://aka.ms/applicationconfiguration.
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
#if NETCOREAPP
			Application.SetHighDpiMode(HighDpiMode.SystemAware);
#endif
		}
	}
}
