/*
 * Tests whether an address is in the RFC 1918 private IPv4 ranges. The address text is split on
 * dots into integers and checked octet by octet.
 */
using System;
using System.Net;

namespace ElvoRio
{
    public static class ExtensionIpAddress
    {
        public static bool IsPrivateNetwork(this IPAddress ipAddress)
        {
            try
            {
                //  Check if IP address is in a private network
                int[] parts = ipAddress.ToString().SplitToIntArray(".");

                // Input that does not yield four parts, such as IPv6 text, throws here. The catch
                // then logs it and reports not private.
                if (parts.Length != 4)
                {
                    throw new Exception("Parts:Length is not 4: " + ipAddress.ToString());
                }

                if (parts[0] == 10 ||
                    (parts[0] == 192 && parts[1] == 168) ||
                    ((parts[0] == 172) && (parts[1] >= 16 && parts[1] <= 31)))
                {
                    //  Private network
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                BFLog.Write("IP: " + ipAddress.ToString(), ex);
                return false;
            }
        }
    }
}
