using Commands;
using System;
using System.Net.Sockets;


namespace Commands
{
	public class GetUserStatusCmd : UserManagementCommand
	{
		public  GetUserStatusCmd(string mail, string deviceID, Socket s, Random jg) :
			base((Command)Commands.GetUserStatus, mail, deviceID, s, jg)
		{
		}
		public GetUserStatusCmd(Socket s) :
			base((Command)Commands.GetUserStatus, s)
		{
		}
		public GetUserStatusCmd(CommandHeader cmd, Socket s, Random jg) :
			base((Command)Commands.GetUserStatus, cmd.Mail, cmd.DeviceID, s, jg)
		{
			EncryptDeviceID = false;
		}
	}
}
