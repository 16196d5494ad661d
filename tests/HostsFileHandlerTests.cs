/*
 * Tests HostsFileHandler against a real file at WorkingFolder.HostsFile, and each fact writes the
 * whole file first so no results carry over. The expected texts show that a domain matches only as
 * a whole host name outside comments, and that a missing domain is appended.
 */
using System.IO;
using Xunit;

namespace HostFileChangerEnhanced.Tests
{
    public class HostsFileHandlerTests
    {
        [Fact]
        public void ChangeTheIpOfDomainNameReplacesItsLineAndKeepsTheOthers()
        {
            WorkingFolder.WriteHosts("127.0.0.1\tlocalhost\r\n10.0.0.1\ta.example\r\n# end");

            HostsFileHandler.ChangeTheIpOfDomainName("a.example", "10.0.0.2");

            // The untouched first line keeps its \r\n while the rewritten line ends in \n, so the
            // exact line endings are checked.
            Assert.Equal("127.0.0.1\tlocalhost\r\n10.0.0.2\ta.example\n# end", File.ReadAllText(WorkingFolder.HostsFile));
        }

        [Fact]
        public void ChangeTheIpOfDomainNameAppendsADomainNotListedAsAWholeName()
        {
            WorkingFolder.WriteHosts("127.0.0.1\twww.sample-site.example");

            HostsFileHandler.ChangeTheIpOfDomainName("sample-site.example", "10.0.0.2");

            Assert.Equal("127.0.0.1\twww.sample-site.example\n10.0.0.2\tsample-site.example", File.ReadAllText(WorkingFolder.HostsFile));
        }

        [Fact]
        public void RemoveDomainNameFromHostFileRemovesItsLineAndLeavesAnAbsentOneAlone()
        {
            WorkingFolder.WriteHosts("127.0.0.1\tlocalhost\n10.0.0.1\ta.example\n10.0.0.9\tz.example");

            HostsFileHandler.RemoveDomainNameFromHostFile("a.example");
            // The second call finds no line and must leave the file unchanged.
            HostsFileHandler.RemoveDomainNameFromHostFile("a.example");

            Assert.Equal("127.0.0.1\tlocalhost\n10.0.0.9\tz.example", File.ReadAllText(WorkingFolder.HostsFile));
        }

        [Fact]
        public void ReadsTheIpOfWholeHostNamesOutsideComments()
        {
            WorkingFolder.WriteHosts("127.0.0.1\twww.sample-site.example\r\n10.0.0.5 c.example d.example\r\n# 10.0.0.1 x.example\r\n");

            Assert.Equal("127.0.0.1", HostsFileHandler.GetSiteIP("www.sample-site.example"));
            // d.example is the second name on its line, so every host name after the IP is
            // matched.
            Assert.Equal("10.0.0.5", HostsFileHandler.GetSiteIP("d.example"));
            Assert.True(HostsFileHandler.IsSiteInHostsFile("c.example"));
            Assert.True(HostsFileHandler.IsDomainIpInHostsFile("c.example", "10.0.0.5"));
            Assert.False(HostsFileHandler.IsDomainIpInHostsFile("c.example", "127.0.0.1"));
            Assert.Null(HostsFileHandler.GetSiteIP("sample-site.example"));
            // The line starting with # is a comment and yields no IP.
            Assert.Null(HostsFileHandler.GetSiteIP("x.example"));
            Assert.False(HostsFileHandler.IsSiteInHostsFile("absent.example"));
            Assert.False(HostsFileHandler.IsDomainIpInHostsFile("absent.example", "127.0.0.1"));
        }
    }
}
