/*
 * Holds a user name and password, both required to be non-empty, and formats them as an HTTP Basic
 * authorization value.
 */
using System;
using System.Text;

namespace WebProxy4.WP4Client
{
	class BasicAuth
	{
		private string user;
		private string pass;

		internal string User
		{
			get { return user; }
		}

		internal string Pass
		{
			get { return pass; }
		}

		internal BasicAuth(string user, string pass)
		{
			string errMsgs = "";
			// Every empty field is collected into one message, so if both are empty it lists both
			// field names.
			if (user == "") {
				errMsgs += "ユーザー名 ";
			}
			if (pass == "") {
				errMsgs += "パスワード ";
			}
			if (errMsgs != "") {
				throw new ArgumentNullException(errMsgs);
			}
			this.user = user;
			this.pass = pass;
		}

		internal string getAuthString()
		{
			string str = user + ":" + pass;
			// For user "a" and pass "b", "a:b" encodes to "Basic YTpi".
			string result = "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(str));
			return result;
		}
	}
}
