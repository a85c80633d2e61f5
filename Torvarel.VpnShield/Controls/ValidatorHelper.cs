/*
 * Validates login, password and e-mail text for input controls; each check returns a bool and
 * never throws for a badly formed address.
 */
using System.Net.Mail;
using System.Text.RegularExpressions;

namespace Torvarel.VpnShield.Controls
{
	internal static class ValidatorHelper
	{
		public static bool IsValidLogin(string source)
		{
			return source.IsValid()
			       && Regex.IsMatch(source, "^[\\w|\\d|\\-|_]+$");
		}

		public static bool IsValidPassword(string source)
		{
			// Any five or more characters other than a newline pass, so "abcd" fails and "abcde"
			// passes.
			return source.IsValid()
			       && Regex.IsMatch(source, "^.{5,}$");
		}

		public static bool IsValidEmail(string source, bool required = false)
		{
			// An optional e-mail left blank counts as valid; otherwise the MailAddress constructor
			// decides, and any exception it throws yields false.
			if (!required && source.IsNotValid())
				return true;

			MailAddress address = null;

			try
			{
				address = new MailAddress(source);
			}
			catch
			{
			}

			return address != null;
		}
	}
}
