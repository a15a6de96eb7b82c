/*
 * Lists this machine's non-loopback addresses, and classifies an address string by text prefix
 * alone as empty, private, loopback or otherwise non-public.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace ElvoRio
{
    public static class BFIPAddresses
    {
        public static string[] GetLocalIpAddresses()
        {
            try
            {
                List<string> localIpAddresses = new List<string>();
                // Resolves the machine's own host name, so the result may hold IPv6 as well as
                // IPv4 addresses. A DNS failure is logged and yields an empty array.
                IPAddress[] hostEntriesAddressList = Dns.GetHostAddresses(Dns.GetHostName());

                foreach (IPAddress address in hostEntriesAddressList)
                {
                    if (!IPAddress.IsLoopback(address))
                    {
                        localIpAddresses.Add(address.ToString());
                    }
                }

                return (localIpAddresses.ToArray());
            }
            catch (Exception ex)
            {
                BFLog.Write("BFIPAddresses", "GetLocalIpAddresses", ex);
                return (new string[0]);
            }
        }

        /// <summary>
        /// Only dotted IPv4 text can match a prefix, so any non-empty IPv6 string returns false.
        /// </summary>
        public static bool IsPrivateLocalOrNullIpAddress(string ipAddress)
        {
            ipAddress = ipAddress.ToStringTrim();

            if (ipAddress.Length == 0)
            {
                return (true);
            }

            if (ipAddress.StartsWithOrdinalIgnoreCase("0."))
            {
                return (true);
            }

            if (ipAddress.StartsWithOrdinalIgnoreCase("10."))
            {
                return (true);
            }

            if (ipAddress.StartsWithOrdinalIgnoreCase("127."))
            {
                return (true);
            }

            for (int i = 16; i <= 31; i++)
            {
                if (ipAddress.StartsWithOrdinalIgnoreCase("172." + i.ToStringInvariant() + "."))
                {
                    return (true);
                }
            }

            if (ipAddress.StartsWithOrdinalIgnoreCase("192.168."))
            {
                return (true);
            }

            if (ipAddress.StartsWithOrdinalIgnoreCase("255."))
            {
                return (true);
            }

            return (false);
        }
    }
}
