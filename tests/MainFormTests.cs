using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace HostFileChangerEnhanced.Tests
{
    public class MainFormTests
    {
        private static Control Find(Control parent, string textStart)
        {
            foreach (Control control in parent.Controls)
            {
                // Matching by prefix is needed because group titles end with the current IP or
                // Default. The search is depth-first, so a group is found before the buttons
                // inside it.
                if (control.Text.StartsWith(textStart)) { return control; }
                Control found = Find(control, textStart);
                if (found != null) { return found; }
            }
            return null;
        }

        [Fact]
        public void ChoosesTheIpOfADomainAndAddsAndRemovesASetting()
        {
            WorkingFolder.WriteHosts("127.0.0.1\tlocalhost");
            using (MainForm mainForm = new MainForm())
            {
                // PerformClick raises Click only on a control that can be selected, which needs
                // the form to be shown.
                mainForm.Show();

                ((RadioButton)Find(Find(mainForm, "www.sample-site.example"), "Development (127.0.0.1)")).PerformClick();
                Assert.Contains("127.0.0.1\twww.sample-site.example", File.ReadAllText(WorkingFolder.HostsFile));
                // Each click rebuilds the groups, so the title is looked up again.
                Assert.Equal("www.sample-site.example: 127.0.0.1", Find(mainForm, "www.sample-site.example").Text);

                ((RadioButton)Find(Find(mainForm, "www.sample-site.example"), "Default")).PerformClick();
                // Choosing Default removes the line, leaving exactly the starting text.
                Assert.Equal("127.0.0.1\tlocalhost", File.ReadAllText(WorkingFolder.HostsFile));

                mainForm.Controls.Find("domainTextBox", true)[0].Text = "form.example";
                mainForm.Controls.Find("alternateNameTextBox", true)[0].Text = "Staging";
                mainForm.Controls.Find("alternateIpTextBox", true)[0].Text = "10.0.0.1";
                ((Button)Find(mainForm, "Add")).PerformClick();
                ListBox settingsListBox = (ListBox)mainForm.Controls.Find("settingsListBox", true)[0];
                Assert.Contains("form.example - Staging", settingsListBox.Items.Cast<string>());

                // Setting SelectedItem selects the list entry with equal text, which
                // RemoveButton_Click then reads.
                settingsListBox.SelectedItem = "form.example - Staging";
                ((Button)Find(mainForm, "Remove")).PerformClick();
                Assert.DoesNotContain("form.example - Staging", settingsListBox.Items.Cast<string>());
            }
        }
    }
}
