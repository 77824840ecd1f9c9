/*
 * Helpers that hand an email draft to the system's mailto handler and read the host name reported
 * by the LDAP rootDSE.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices;

namespace ZalreLix
{
    class Functions
    {

        public static bool OpenEmail(string address, string subject = "", string body = "")
        {
            // An empty address yields false without launching anything.
            if (address == "") return false;
            return OpenEmail(new List<string>(1) { address },subject, body);
        }

        public static bool OpenEmail(List<string> addresses, string subject = "", string body = "")
        {
            // The first query parameter is preceded by '?' and later ones by '&', each value
            // percent-encoded, e.g. mailto:a;?subject=Hi%20there&body=Text.
            char addnextparameter = '?';
            string uri = "mailto:";
            // Each address is appended unescaped with a trailing semicolon, e.g. [a, b] with body
            // x gives mailto:a;b;?body=x.
            foreach (string s in addresses)
                uri += s + ";";

            if (subject != "")
            {
                uri += addnextparameter + "subject=" + System.Uri.EscapeDataString(subject);
                addnextparameter = '&';
            }
            if (body != "")
            {
                uri += addnextparameter + "body=" + System.Uri.EscapeDataString(body);
                addnextparameter = '&';
            }
            try
            {
                // Any exception from starting the URI, such as no registered handler, is reported
                // as false.
                Process.Start(uri);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static string AuthenticationDomainController()
        {
            string authenticatingdc;
            DirectoryEntry rootde = new DirectoryEntry("LDAP://rootDse");
            try
            {
                // dnsHostName on rootDSE names the server that answered; any failure gives an
                // empty string, and the entry is disposed either way.
                authenticatingdc = (string)rootde.InvokeGet("dnsHostName");
            }
            catch
            {
                authenticatingdc = string.Empty;
            }
            rootde.Dispose();
            return authenticatingdc;
        }
    }
}
