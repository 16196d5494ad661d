using System;
using System.IO;

namespace HostFileChangerEnhanced
{
    /// <summary>
    /// Reads and rewrites the system hosts file at a fixed Windows path, one "ip&lt;tab&gt;domain"
    /// line per managed domain.
    /// </summary>
    public class HostsFileHandler
    {
        //Returns Null or empty if Not Found
        private const string hostsFileLocation = @"C:\Windows\System32\drivers\etc\hosts";
        /// <summary>
        /// Returns the first token of the first line that lists domainName as a host name, or null
        /// when no line does.
        /// </summary>
        public static string GetSiteIP(string domainName)
        {
            string[] hostsFileParts = GetHostsFilePartsWhichContainsDomainName(domainName);
            if (hostsFileParts == null) { return null; }

            int domainLineNumber = GetDomainLineNumber(hostsFileParts, domainName);

            return GetDomainIpFromHostFileLine(hostsFileParts, domainLineNumber);
        }

        public static bool IsSiteInHostsFile(string domainName)
        {
            if (GetSiteIP(domainName) == null) { return false; }
            return true;
        }

        public static bool IsDomainIpInHostsFile(string domainName, string ipAddress)
        {
            string ipFromHostFile = GetSiteIP(domainName);
            if (ipFromHostFile == ipAddress) { return true; } 
            return false;
        }

        private static string[] GetHostsFilePartsWhichContainsDomainName(string domainName)
        {
            string hostsContents = File.ReadAllText(hostsFileLocation);
            // Splitting on '\n' alone leaves any '\r' from CRLF endings at the end of each
            // part, and the parts are written back with it.
            string[] hostsFileParts = hostsContents.Split('\n');
            if (GetDomainLineNumber(hostsFileParts, domainName) == hostsFileParts.Length) 
            {
                return null;
            } else {
                return hostsFileParts; 
            }
        }

        /// <summary>
        /// Index of the first part listing domainName as a host name; equals the part count if none
        /// matches.
        /// </summary>
        private static int GetDomainLineNumber(string[] hostsFileParts, string domainName)
        {
            int currentLineNumber = 0;
            foreach (string hostsFileLine in hostsFileParts)
            {
                if (IsDomainInHostsFileLine(hostsFileLine, domainName))
                {
                    break;
                }
                else
                {
                    //Need to add to line number as "DIY For"
                    currentLineNumber++;
                }
            }
            return currentLineNumber;
        }

        /// <summary>
        /// A line holds domainName only as one of its whole host names before any '#'.
        /// </summary>
        private static bool IsDomainInHostsFileLine(string hostsFileLine, string domainName)
        {
            string[] lineParts = hostsFileLine.Split('#')[0].Split(new char[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            return Array.IndexOf(lineParts, domainName) > 0;
        }

        private static string GetDomainIpFromHostFileLine(string[] hostsFileParts, int lineNumber)
        {
            //Need to split tab [\t] than splace [ ] char.
            string fullIpTabString = hostsFileParts[lineNumber].Split('\t')[0];
            return fullIpTabString.Split(' ')[0];
        }
        
        /// <summary>
        /// A null ipAdressToChangeTo removes the domain's line instead of replacing it; only the
        /// first matching line is touched.
        /// </summary>
        public static void ChangeTheIpOfDomainName(string domainName, string ipAdressToChangeTo)
        {
            string[] hostsFileParts = GetHostsFilePartsWhichContainsDomainName(domainName);

            // With no match, append a new line, unless removing; the leading "\n" keeps it off the
            // last existing line.
            if (hostsFileParts == null)
            {
                //if domainName is not found in hosts file, then just add new entry to end of file with the form "ip domainname".
                if (ipAdressToChangeTo != null) { File.AppendAllText(hostsFileLocation, "\n" + ipAdressToChangeTo + "\t" + domainName); }
            }
            else
            {
                int domainNameLineNumber = GetDomainLineNumber(hostsFileParts, domainName);

                string newHosts = "";

                for (int j = 0; j < hostsFileParts.Length; j++)
                {
                    //IF not the line which hostName ipAddress is - write to new host same line as well.
                    if (j != domainNameLineNumber) 
                    { 
                        newHosts += hostsFileParts[j] + "\n"; 
                    }
                    //If the line containes the domainname, then you either need to remove, OR change IP.
                    else
                    {
                        if (ipAdressToChangeTo != null)
                        {
                            newHosts += ipAdressToChangeTo + "\t" + domainName + "\n";
                        }
                    }
                }
                // Each kept part was given a trailing "\n", so trimming avoids adding blank lines
                // on every rewrite.
                newHosts = newHosts.TrimEnd('\n');
                File.WriteAllText(hostsFileLocation, newHosts);
            }
        }

        public static void RemoveDomainNameFromHostFile(string domainName)
        {
            ChangeTheIpOfDomainName(domainName, null);
        }
    }
    
}
