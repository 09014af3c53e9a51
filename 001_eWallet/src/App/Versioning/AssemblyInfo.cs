using System;
using System.Reflection;

namespace App.Versioning
{
	internal class AssemblyInfo
	{

		private AssemblyInfo()
		{
		}
		public static string GetVersionText()
		{
			return Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}
		public static string GetCopyright()
		{
			object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute),
				false);
			if (customAttributes.Length == 0)
			{
				return "";
			}
			return ((AssemblyCopyrightAttribute)customAttributes[0]).Copyright;
		}
		public static string GetCompany()
		{
			object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute),
				false);
			if (customAttributes.Length == 0)
			{
				return "";
			}
			return ((AssemblyCompanyAttribute)customAttributes[0]).Company;
		}
	}
}
