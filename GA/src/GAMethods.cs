using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Net.Http;

namespace GA
{
    public class GAMethods
    {
        public static string hashUserID()
        {
            try
            {
                string userEnvironment = Environment.UserName;
                string salt = "SALT_PLACEHOLDER";
                SHA256Managed sha256hasher = new SHA256Managed();
                StringBuilder sb = new StringBuilder();
                byte[] hashValue = sha256hasher.ComputeHash(Encoding.UTF8.GetBytes(userEnvironment + salt), 0, Encoding.UTF8.GetByteCount(userEnvironment + salt));
                foreach (byte b in hashValue)
                {
                    sb.Append(b.ToString("x2"));
                }
                string userHash = sb.ToString();
                return userHash;

            }
            catch
            {
                return null;
            }
        }

        public static HttpContent getHTTPvalue(string googleVersion, string googleTrackingID, string googleT, string googleAppStandard, string AppName, string AppVersion, string eventClicked)
        {
            // Create new variable for hashed environment username
            string hashedUserID = hashUserID();

            // If the environment username can't be hashed, create an unhashed user variable
            if (hashedUserID == null)
            {
                hashedUserID = "unhashedUser";
            }

            // This tries to create a new list of KeyValuePair with seven values. 
            try
            {
                // Create a form that can be sent to Google Analytics from the URI/string used to send it. This is
                // a very manual way of sending the information.
                // More about the URI thats needed: https://developers.google.com/analytics/devguides/collection/protocol/v1/devguide
                List<KeyValuePair<string, string>> values =
                new List<KeyValuePair<string, string>>(); //Add new Key Value Pair;
                values.Add(new KeyValuePair<string, string>("v", googleVersion));//	Protocol Version	1	The Protocol version
                values.Add(new KeyValuePair<string, string>("tid", googleTrackingID));//	Tracking ID / Web Property ID	UA-XXXXX-Y	The tracking ID / web property ID
                values.Add(new KeyValuePair<string, string>("cid", hashedUserID));//	Client ID 	555 This field is required if User ID (&uid) is not specified.
                values.Add(new KeyValuePair<string, string>("t", googleT));//	Hit type	screenview	The type of hit.
                values.Add(new KeyValuePair<string, string>("an", googleAppStandard + "." + AppName));//	Application Name	My App	The name of the application being tracked.
                values.Add(new KeyValuePair<string, string>("av", AppVersion));//	Application Version	1.2	The version of the application being tracked.
                values.Add(new KeyValuePair<string, string>("cd", AppName + "." + eventClicked));//	Screen Name	Home	Screen name/content description.

                // This returns the values placed into a new form content to be used as a 'post' message. 
                return new FormUrlEncodedContent(values);
            }
            catch
            {
                return null;
            }
        }

        public static Boolean sendAnalyticsCheck()
        {
            if (Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\WOW6432Node\NorleLor\CADD\Analytics", "OptIn", null) != null)
            {
                String sendAnalyticsCheck = (String)Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\WOW6432Node\NorleLor\CADD\Analytics", "OptIn", null);
                if (sendAnalyticsCheck == "TRUE")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }


    }
}
