/*
 * Checks that ManageManagedDomainsConfiguration keeps managedDomains.xml in step with its data by
 * reading the file back into a fresh HostFileManagedDomains after each change. The facts share one
 * process-wide data set, so each one works on its own domain name.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace HostFileChangerEnhanced.Tests
{
    public class ManageManagedDomainsConfigurationTests
    {
        public ManageManagedDomainsConfigurationTests()
        {
            // Entering the shared temporary folder before the configuration class is first used
            // makes its file get created there.
            WorkingFolder.Enter();
        }

        private static HostFileManagedDomains ReadSavedFile()
        {
            HostFileManagedDomains savedData = new HostFileManagedDomains();
            // The relative path resolves against the folder that WorkingFolder made current.
            savedData.ReadXml("managedDomains.xml");
            return savedData;
        }

        [Fact]
        public void FirstUseCreatesTheFileWithTheSampleDomain()
        {
            Assert.NotNull(ManageManagedDomainsConfiguration.ManagedDomainsData.FindByc_DomainName("www.sample-site.example"));

            HostFileManagedDomains savedData = ReadSavedFile();
            // On first use the sample domain gets priority 1 and a Development option at
            // 127.0.0.1.
            Assert.Equal(1, savedData.domainsToManage.FindByc_DomainName("www.sample-site.example").c_PriorityOrder);
            Assert.Equal("127.0.0.1", savedData.domainOptions.FindByc_DomainNamec_AlternateName("www.sample-site.example", "Development").c_AlternateIp);
        }

        [Fact]
        public void AddNewDomainSettingSavesANewPairAndKeepsAnExistingOne()
        {
            ManageManagedDomainsConfiguration.AddNewDomainSetting("add.example", "Staging", "10.0.0.1");
            ManageManagedDomainsConfiguration.AddNewDomainSetting("add.example", "Staging", "10.0.0.2");
            ManageManagedDomainsConfiguration.AddNewDomainSetting("add.example", "Test", "10.0.0.3");

            HostFileManagedDomains savedData = ReadSavedFile();
            Assert.Equal(1, savedData.domainsToManage.FindByc_DomainName("add.example").c_PriorityOrder);
            Assert.Equal("10.0.0.1", savedData.domainOptions.FindByc_DomainNamec_AlternateName("add.example", "Staging").c_AlternateIp);
            HostFileManagedDomains.domainOptionsRow[] domainOptions = ManageManagedDomainsConfiguration.GetDomainOptions(ManageManagedDomainsConfiguration.ManagedDomainsData.FindByc_DomainName("add.example"));
            // Sorting the names makes the check independent of the order GetDomainOptions returns
            // them in.
            Assert.Equal(new[] { "Staging", "Test" }, domainOptions.Select(option => option.c_AlternateName).OrderBy(name => name));
        }

        [Fact]
        public void RemoveDomainSettingRemovesTheOptionAndWithTheLastOneTheDomain()
        {
            ManageManagedDomainsConfiguration.AddNewDomainSetting("remove-me.example", "Dev-1", "10.0.0.1");
            ManageManagedDomainsConfiguration.AddNewDomainSetting("remove-me.example", "Test", "10.0.0.2");

            // The argument has the same "domain - name" form that the form's list shows.
            ManageManagedDomainsConfiguration.RemoveDomainSetting("remove-me.example - Dev-1");

            HostFileManagedDomains savedData = ReadSavedFile();
            Assert.Null(savedData.domainOptions.FindByc_DomainNamec_AlternateName("remove-me.example", "Dev-1"));
            // The domain row stays while it still has an option.
            Assert.NotNull(savedData.domainsToManage.FindByc_DomainName("remove-me.example"));

            ManageManagedDomainsConfiguration.RemoveDomainSetting("remove-me.example - Test");

            // Removing its last option removes the domain row as well.
            Assert.Null(ReadSavedFile().domainsToManage.FindByc_DomainName("remove-me.example"));
        }
    }
}
