/*
 * User-management command for the GetUserStatus request; the copying constructor reuses the mail
 * and device ID of another command and sets EncryptDeviceID to false.
 */
using System;
using System.Net.Sockets;


namespace Commands
{
	public class GetUserStatusCmd : UserManagementCommand
	{
		public  GetUserStatusCmd(string mail, string deviceID, Socket s, Random jg) :
			base(Command.GetUserStatus, mail, deviceID, s, jg)
		{
		}
		public GetUserStatusCmd(Socket s) :
			base(Command.GetUserStatus, s)
		{
		}
		public GetUserStatusCmd(CommandHeader cmd, Socket s, Random jg) :
			base(Command.GetUserStatus, cmd.Mail, cmd.DeviceID, s, jg)
		{
			EncryptDeviceID = false;
		}
	}
}
