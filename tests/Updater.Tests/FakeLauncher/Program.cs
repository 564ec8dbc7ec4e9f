// Test-only launcher: writes the arguments it was started with next to itself.
System.IO.File.WriteAllText(System.AppDomain.CurrentDomain.BaseDirectory + "launched.txt", System.Environment.CommandLine.Substring(System.Environment.CommandLine.IndexOf("IxreLio.exe") + "IxreLio.exe".Length));
