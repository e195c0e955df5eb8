/*
 * User control that shows one tab per server configuration, each tab holding a WP4ConfigPanel as
 * its first control. A context menu adds, deletes and renames tabs, and deleting the last tab
 * creates a fresh one. The control converts its tabs into runtime server configs or into XML-ready
 * data packs, and rebuilds its tabs from saved packs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WebProxy4
{
    public partial class WP4ConfigTab : UserControl
    {
        public WP4ConfigTab()
        {
            InitializeComponent();
        }

        private void configChName_DropDownOpened(object sender, EventArgs e)
        {
            ToolStripMenuItem objMenu = (ToolStripMenuItem)sender;
            // Preloads the rename text box with the selected tab's name; DropDownItems[0] is that
            // text box.
            String curName = wp4SVConfig.SelectedTab.Text;

            objMenu.DropDownItems[0].Text = curName;
        }

        private void configTxtName_TextChanged(object sender, EventArgs e)
        {
            ToolStripTextBox objText = (ToolStripTextBox)sender;
            // Each keystroke renames the selected tab immediately.
            wp4SVConfig.SelectedTab.Text = objText.Text;
        }
        internal List<WP4Client.WP4ServConfig> genWP4HTTPSVConfigList()
        {
            List<WP4Client.WP4ServConfig> retList = new List<WP4Client.WP4ServConfig>();
            WP4Client.WP4Exception ex = null;
            foreach (TabPage tabPage in this.wp4SVConfig.TabPages)
            {
                try
                {
                    // The first control of every tab must be a WP4ConfigPanel, or the cast throws.
                    WP4ConfigPanel panel = (WP4ConfigPanel)tabPage.Controls[0];
                    WP4Client.WP4ServConfig serv = panel.genWP4HTTPServConfig(tabPage.Text);
                    // A null result means the panel produced no config, so the tab is skipped.
                    if (serv != null)
                    {
                        retList.Add(serv);
                    }
                }
                catch (WP4Client.WP4Exception e)
                {
                    // Errors are collected rather than stopping the loop, so one thrown exception
                    // names every faulty tab.
                    WP4Client.WP4Exception e2 = new WP4Client.WP4Exception("設定エラー:" + tabPage.Text , e);
                    if (ex != null)
                    {
                        ex.addWP4Exception(e2);
                    }
                    else
                    {
                        ex = e2;
                    }
                }
            }
            
            if (ex != null)
            {
                throw ex;
            }

            return retList;
        }

        internal void addNewConfig()
        {
            int num = 1;
            // Picks the smallest unused number from 1 to 99, so with サーバ1 and サーバ3 present the new
            // tab is サーバ2; if all 99 are taken, the loop exits with 100.
            for (; num < 100; num++)
            {
                bool hitFlag = false;
                foreach (TabPage tabPage in this.wp4SVConfig.TabPages)
                {
                    if (tabPage.Text == "サーバ" + num)
                    {
                        hitFlag = true;
                        break;
                    }
                }

                if (!hitFlag)
                {
                    break;
                }
            }
            String name = "サーバ" + num;
            WP4ConfigPanel panel = new WP4ConfigPanel();
            TabPage tab = new TabPage(name);

            tab.Controls.Add(panel);
            this.wp4SVConfig.TabPages.Add(tab);
            
        }
        private void configDel_Click(object sender, EventArgs e)
        {
            TabPage tabPage = this.wp4SVConfig.SelectedTab;
            this.wp4SVConfig.TabPages.Remove(tabPage);
            // The removed page is disposed because the tab control no longer holds it.
            tabPage.Dispose();

            // Deleting the last tab adds a fresh one, so SelectedTab still has a tab to refer to.
            if (this.wp4SVConfig.TabPages.Count == 0)
            {
                addNewConfig();
            }
        }

        private void configAdd_Click(object sender, EventArgs e)
        {
            addNewConfig();
        }

        internal List<WP4SVConfigPack> getSVConfigList()
        {
            List<WP4SVConfigPack> retList = new List<WP4SVConfigPack>();

            foreach (TabPage tabPage in wp4SVConfig.TabPages)
            {
                WP4ConfigPanel panel = (WP4ConfigPanel)tabPage.Controls[0];

                retList.Add(new WP4SVConfigPack(tabPage.Text, panel.getSVConfigDataPack()));
            }

            return retList;
        }

        internal void loadSVConfigList(List<WP4SVConfigPack> list)
        {
            List<TabPage> oldPages = new List<TabPage>();
            // Pages are copied out first because Clear only detaches them; each is then disposed.
            foreach (TabPage tabPage in wp4SVConfig.TabPages) oldPages.Add(tabPage);
            wp4SVConfig.TabPages.Clear();
            foreach (TabPage oldPage in oldPages) oldPage.Dispose();


            // An empty list leaves no tabs.
            foreach (WP4SVConfigPack data in list)
            {
                WP4ConfigPanel panel = new WP4ConfigPanel();

                TabPage tab = new TabPage(data.name);

                panel.loadSVConfigDataPack(data.data);

                tab.Controls.Add(panel);
                wp4SVConfig.TabPages.Add(tab);

            }
        }

        internal void chStatus(bool enabled)
        {
            // Turns editing of all tabs on or off together.
            wp4SVConfig.Enabled = enabled;
        }
    }
}
