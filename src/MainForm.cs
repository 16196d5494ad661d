/*
 * Shows one window where each managed domain is a group of radio buttons, one per stored option IP
 * plus Default, beside a panel that adds or removes options in the stored settings. The form keeps
 * no copy of the data: it rebuilds both panels through ShowManagedDomains after every change.
 * Clicking a choice writes or removes the domain's hosts line, then redraws, so the checked
 * buttons and group titles show the file as read back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace HostFileChangerEnhanced
{
    /// <summary>
    /// The one window: a group per managed domain to choose the IP the hosts file gives it, and the
    /// list of domain settings to add to or remove from.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Filled only by ShowManagedDomains, which throws its contents away and rebuilds them on
        /// each refresh.
        /// </summary>
        private FlowLayoutPanel domainsPanel = new FlowLayoutPanel();
        private ListBox settingsListBox = new ListBox();
        private TextBox domainTextBox = new TextBox();
        private TextBox alternateNameTextBox = new TextBox();
        private TextBox alternateIpTextBox = new TextBox();

        public MainForm()
        {
            Text = "Host File Changer Enhanced";
            ClientSize = new Size(640, 420);
            domainsPanel.Dock = DockStyle.Fill;
            domainsPanel.AutoScroll = true;

            FlowLayoutPanel settingsPanel = new FlowLayoutPanel();
            settingsPanel.Dock = DockStyle.Right;
            settingsPanel.Width = 260;
            settingsPanel.FlowDirection = FlowDirection.TopDown;
            // These Name values let Controls.Find locate the controls, as MainFormTests does;
            // renaming them breaks that lookup.
            settingsListBox.Name = "settingsListBox";
            settingsListBox.Size = new Size(240, 200);
            domainTextBox.Name = "domainTextBox";
            alternateNameTextBox.Name = "alternateNameTextBox";
            alternateIpTextBox.Name = "alternateIpTextBox";
            Button addButton = new Button();
            addButton.Text = "Add";
            addButton.Click += AddButton_Click;
            Button removeButton = new Button();
            removeButton.Text = "Remove";
            removeButton.Click += RemoveButton_Click;
            // The panel stacks these top-down in array order, so this order is the order on
            // screen.
            settingsPanel.Controls.AddRange(new Control[] {
                settingsListBox, removeButton,
                new Label { Text = "Domain", AutoSize = true }, domainTextBox,
                new Label { Text = "Alternative name", AutoSize = true }, alternateNameTextBox,
                new Label { Text = "IP", AutoSize = true }, alternateIpTextBox, addButton });
            domainTextBox.Width = alternateNameTextBox.Width = alternateIpTextBox.Width = 240;

            Controls.Add(domainsPanel);
            // Docking runs from the last control added to the first, so the right-docked panel
            // takes its edge before the filled panel takes what is left.
            Controls.Add(settingsPanel);
            // Called here so the form opens already filled.
            ShowManagedDomains();
        }

        /// <summary>
        /// Rebuilds both parts from the settings and the hosts file as they are now.
        /// </summary>
        private void ShowManagedDomains()
        {
            // Clearing first keeps repeated refreshes from stacking duplicates.
            domainsPanel.Controls.Clear();
            settingsListBox.Items.Clear();
            // An empty filter takes every row, and the sort string orders them by ascending
            // priority, so priority 1 comes first.
            foreach (HostFileManagedDomains.domainsToManageRow domainRow in ManageManagedDomainsConfiguration.ManagedDomainsData.Select("", "c_PriorityOrder"))
            {
                string domainName = domainRow.c_DomainName;
                GroupBox domainGroup = new GroupBox();
                domainGroup.Width = 340;
                domainGroup.Text = domainName + ": " + (HostsFileHandler.GetSiteIP(domainName) ?? "Default");
                foreach (HostFileManagedDomains.domainOptionsRow domainOptionRow in ManageManagedDomainsConfiguration.GetDomainOptions(domainRow))
                {
                    AddDomainChoice(domainGroup, domainName, domainOptionRow.c_AlternateName + " (" + domainOptionRow.c_AlternateIp + ")",
                        domainOptionRow.c_AlternateIp, HostsFileHandler.IsDomainIpInHostsFile(domainName, domainOptionRow.c_AlternateIp));
                    // RemoveDomainSetting parses this text back into domain and alternative name.
                    settingsListBox.Items.Add(domainName + " - " + domainOptionRow.c_AlternateName);
                }
                // Default is added last and is checked only when the domain has no line in the
                // hosts file.
                AddDomainChoice(domainGroup, domainName, "Default", null, !HostsFileHandler.IsSiteInHostsFile(domainName));
                domainsPanel.Controls.Add(domainGroup);
            }
        }

        /// <summary>
        /// A null alternateIp is the domain's default: its line leaves the hosts file.
        /// </summary>
        private void AddDomainChoice(GroupBox domainGroup, string domainName, string text, string alternateIp, bool isChecked)
        {
            RadioButton choiceButton = new RadioButton();
            choiceButton.Text = text;
            // Buttons are placed by how many the group already holds: the first at y 20, the
            // second at 44, the third at 68.
            choiceButton.Location = new Point(10, 20 + domainGroup.Controls.Count * 24);
            choiceButton.Width = 320;
            choiceButton.Checked = isChecked;
            // Click, not CheckedChanged, so checking the button here does not write the hosts file.
            choiceButton.Click += (sender, e) =>
            {
                // The lambda captures domainName and alternateIp, so each button writes the pair
                // it was built with.
                if (alternateIp == null) { HostsFileHandler.RemoveDomainNameFromHostFile(domainName); }
                else { HostsFileHandler.ChangeTheIpOfDomainName(domainName, alternateIp); }
                // The redraw replaces this button while its own handler is still running, so
                // nothing may follow that uses the old controls.
                ShowManagedDomains();
            };
            domainGroup.Controls.Add(choiceButton);
            // The group grows after each button so the newest one stays 10 pixels above its bottom
            // edge.
            domainGroup.Height = choiceButton.Bottom + 10;
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            // The three texts are passed as typed; nothing here checks that they are filled in.
            ManageManagedDomainsConfiguration.AddNewDomainSetting(domainTextBox.Text, alternateNameTextBox.Text, alternateIpTextBox.Text);
            ShowManagedDomains();
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            if (settingsListBox.SelectedItem == null) { return; }
            // The item text is the "domain - alternative name" string that ShowManagedDomains
            // built.
            ManageManagedDomainsConfiguration.RemoveDomainSetting(settingsListBox.SelectedItem.ToString());
            ShowManagedDomains();
        }
    }
}
