/*
 * Two static logging entry points; each ignores its arguments and returns true.
 */
using System;
using System.Net.Http;
using Xamarin.Forms;

namespace DordaNor.libs
{
	public class Logger
	{
		public static bool AddLog(Exception exception)
		{
			return true;
		}

		public static bool AddDeviceLog(object sender, string logStr)
		{
			return true;
		}
	}
}
