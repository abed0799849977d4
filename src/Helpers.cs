/*
 * Static helpers for the current web request and for input checks: they read the caller's address
 * and numeric query string values, make random numeric codes and check email format. The
 * request-based methods need HttpContext.Current, so they work only while an HTTP request is being
 * handled.
 */
using System;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Web;

namespace ProjectRequestTest.Core
{
    public class Helpers
    {
        /// <summary>
        /// Gets the user IP.
        /// </summary>
        /// <returns></returns>
        public static string GetUserIP()
        {
            // REMOTE_ADDR is the address of the client that sent the current request.
            return HttpContext.Current.Request.ServerVariables.Get("REMOTE_ADDR");
        }

        /// <summary>
        /// Gets the var.
        /// </summary>
        /// <param name="VarName">Name of the var.</param>
        /// <returns></returns>
        public static int GetVar(string VarName)
        {
            // Returns 0 when the query value is missing, blank or not all digits: "42" gives 42,
            // while "4a" and "-5" give 0.
            if (HttpContext.Current.Request.QueryString.Get(VarName) != null && HttpContext.Current.Request.QueryString.Get(VarName).Trim().Length > 0)
            {
                Regex objNaturalPattern = new Regex("^\\d+$");
                Match objNaturalMatch = objNaturalPattern.Match(HttpContext.Current.Request.QueryString.Get(VarName));
                if (objNaturalMatch.Success)
                {
                    // A digit string beyond the Int32 range, such as "99999999999", passes the
                    // pattern and makes Convert.ToInt32 throw instead of returning 0.
                    return Convert.ToInt32(HttpContext.Current.Request.QueryString.Get(VarName));
                }
                else
                    return 0;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Generates the numeric code.
        /// </summary>
        /// <returns></returns>
        public static long GenerateNumericCode()
        {
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                byte[] bytes = new byte[4];
                rng.GetBytes(bytes);
                // The remainder is 0 to 16777214, so adding 1 gives a code from 1 to 16777215: a
                // random value of 16777215 gives 0 + 1 = 1.
                return 1 + (BitConverter.ToUInt32(bytes, 0) % 16777215);
            }
        }

        /// <summary>
        /// Validates the email.
        /// </summary>
        /// <param name="email">The email.</param>
        /// <returns></returns>
        public static bool ValidateEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
                return false;
            return Regex.Match(email.Trim(), @"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$").Success;
        }
    }
}
