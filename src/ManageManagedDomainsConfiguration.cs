using System;
using System.Data;
using System.IO;

namespace HostFileChangerEnhanced
{
    /// <summary>
    /// Keeps the managed domains and their alternative IPs in an XML file and writes the whole set
    /// back after every change.
    /// </summary>
    public class ManageManagedDomainsConfiguration
    {
        /// <summary>
        /// Runs once on first use of the class, so the settings file is read, or created with
        /// defaults, before any member returns data.
        /// </summary>
        static ManageManagedDomainsConfiguration()
        {
            managedDomainsData = new HostFileManagedDomains();
            LoadManagedFile();
        }

        /// <summary>
        /// A relative path, so it resolves against the process's current working directory.
        /// </summary>
        private const string localPath = "managedDomains.xml";

        private static HostFileManagedDomains managedDomainsData;

        public static HostFileManagedDomains.domainsToManageDataTable ManagedDomainsData { get { return managedDomainsData.domainsToManage; } }

        public static HostFileManagedDomains.domainOptionsRow[] GetDomainOptions(HostFileManagedDomains.domainsToManageRow domainRow)
        {
            // Filter for selecting only site options which are associated with the specific domainRow.
            return (HostFileManagedDomains.domainOptionsRow[])managedDomainsData.domainOptions.Select("c_DomainName = '" + domainRow.c_DomainName.Replace("'", "''") + "'");            
        }

        private static void LoadManagedFile()
        {
            // Whether the control was just built itself, which means it did not build with a configuration file.
            if (!File.Exists(localPath))
            {
                // A missing file is replaced by one holding a single sample domain with a local
                // development option, and is saved at once.
                BuildNewManagedFile();
                return;
            }

            // Try loading configuration from the xml file.
            // If there was any error, just build a new file with the basic configurations.
            try { managedDomainsData.ReadXml(localPath); }
            catch { BuildNewManagedFile(); }
        }

        private static void BuildNewManagedFile()
        {
            // Create the basic default parameters of the program.
            HostFileManagedDomains.domainsToManageRow domainRow = managedDomainsData.domainsToManage.NewdomainsToManageRow();
            domainRow.c_PriorityOrder = 1;
            domainRow.c_DomainName = "www.sample-site.example";
            managedDomainsData.domainsToManage.Rows.Add(domainRow);

            // Add default development mode for the default domain.
            HostFileManagedDomains.domainOptionsRow domainOptionRow = managedDomainsData.domainOptions.NewdomainOptionsRow();
            domainOptionRow.c_DomainName = "www.sample-site.example";
            domainOptionRow.c_AlternateName = "Development";
            domainOptionRow.c_AlternateIp = "127.0.0.1";
            managedDomainsData.domainOptions.Rows.Add(domainOptionRow);

            // Write new data configuration to the file.
            managedDomainsData.WriteXml(localPath);
        }

        public static void AddNewDomainSetting(string domainName, string domainAlternateName, string alternateIp)
        {
            // Find if the domainName already exists in the managed list domains, if it does not - add new one.
            HostFileManagedDomains.domainsToManageRow domainRow = managedDomainsData.domainsToManage.FindByc_DomainName(domainName);
            // An existing domain row is reused unchanged, including its priority; only new domains
            // get priority 1.
            if (domainRow == null)
            {
                // Create the basic default parameters of the program.
                domainRow = managedDomainsData.domainsToManage.NewdomainsToManageRow();
                domainRow.c_PriorityOrder = 1;
                domainRow.c_DomainName = domainName;
                managedDomainsData.domainsToManage.Rows.Add(domainRow);
            }

            // Find if the alternativeName already exists in the managed list alternative names - If it does not, add new one
            HostFileManagedDomains.domainOptionsRow domainOptionRow = managedDomainsData.domainOptions.FindByc_DomainNamec_AlternateName(domainName, domainAlternateName);
            // When the domain and alternative-name pair already exists, nothing is updated, so
            // alternateIp is ignored for that pair.
            if (domainOptionRow == null)
            {
                domainOptionRow = managedDomainsData.domainOptions.NewdomainOptionsRow();
                domainOptionRow.c_DomainName = domainName;
                domainOptionRow.c_AlternateName = domainAlternateName;
                domainOptionRow.c_AlternateIp = alternateIp;
                managedDomainsData.domainOptions.Rows.Add(domainOptionRow);
            }

            // Write new data configuration to the file.
            managedDomainsData.WriteXml(localPath);
        }

        /// <summary>
        /// Expects list text like "a.example - Dev": the parts before and after the first " - " are
        /// taken as domain and alternative name.
        /// </summary>
        public static void RemoveDomainSetting(string listBoxView)
        {
            // Split the string only at the first " - " of the listview, because names can contain "-".
            string[] splitDomain = listBoxView.Split(new string[] { " - " }, 2, StringSplitOptions.None);
            string domainName = splitDomain[0];
            string domainAltName = splitDomain[1];

            // Remove the alternate name row.
            HostFileManagedDomains.domainOptionsRow domainOptionRow = managedDomainsData.domainOptions.FindByc_DomainNamec_AlternateName(domainName, domainAltName);
            if (domainOptionRow != null) { managedDomainsData.domainOptions.Rows.Remove(domainOptionRow); }

            // If it was the last alternate name row of the domain name - remove it as well
            HostFileManagedDomains.domainOptionsRow[] filterResults;

            // Select all rows which contains the domain name.
            filterResults = managedDomainsData.domainOptions.Select(managedDomainsData.domainOptions.c_DomainNameColumn.ColumnName + "='" + domainName.Replace("'", "''") + "'") as HostFileManagedDomains.domainOptionsRow[];

            // If no row was found, remove the domain 
            if (filterResults == null || filterResults.Length == 0)
            {
                // The domain row is dropped only when no options remain, so a domain never stays
                // listed without alternatives after this call.
                HostFileManagedDomains.domainsToManageRow domainToManageRow = managedDomainsData.domainsToManage.FindByc_DomainName(domainName);
                if (domainToManageRow != null) { managedDomainsData.domainsToManage.Rows.Remove(domainToManageRow); }
            }

            // Write new data configuration to the file.
            managedDomainsData.WriteXml(localPath);
        }


    }
}
