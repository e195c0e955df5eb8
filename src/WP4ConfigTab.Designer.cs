namespace WebProxy4
{
    partial class WP4ConfigTab
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.configTabMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.configAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.configDel = new System.Windows.Forms.ToolStripMenuItem();
            this.configChName = new System.Windows.Forms.ToolStripMenuItem();
            this.configTxtName = new System.Windows.Forms.ToolStripTextBox();
            this.wp4SVConfig = new System.Windows.Forms.TabControl();
            this.configTabMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // configTabMenu
            // 
            this.configTabMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.configAdd,
            this.configDel,
            this.configChName});
            this.configTabMenu.Name = "configTabMenu";
            this.configTabMenu.Size = new System.Drawing.Size(125, 70);
            // 
            // configAdd
            // 
            this.configAdd.Name = "configAdd";
            this.configAdd.Size = new System.Drawing.Size(152, 22);
            this.configAdd.Text = "追加";
            this.configAdd.Click += new System.EventHandler(this.configAdd_Click);
            // 
            // configDel
            // 
            this.configDel.Name = "configDel";
            this.configDel.Size = new System.Drawing.Size(152, 22);
            this.configDel.Text = "削除";
            this.configDel.Click += new System.EventHandler(this.configDel_Click);
            // 
            // configChName
            // 
            this.configChName.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.configTxtName});
            this.configChName.Name = "configChName";
            this.configChName.Size = new System.Drawing.Size(152, 22);
            this.configChName.Text = "名前変更";
            this.configChName.DropDownOpened += new System.EventHandler(this.configChName_DropDownOpened);
            // 
            // configTxtName
            // 
            this.configTxtName.Name = "configTxtName";
            this.configTxtName.Size = new System.Drawing.Size(100, 25);
            this.configTxtName.TextChanged += new System.EventHandler(this.configTxtName_TextChanged);
            // 
            // wp4SVConfig
            // 
            this.wp4SVConfig.ContextMenuStrip = this.configTabMenu;
            this.wp4SVConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wp4SVConfig.Location = new System.Drawing.Point(0, 0);
            this.wp4SVConfig.Name = "wp4SVConfig";
            this.wp4SVConfig.SelectedIndex = 0;
            this.wp4SVConfig.Size = new System.Drawing.Size(196, 178);
            this.wp4SVConfig.TabIndex = 8;
            // 
            // WP4ConfigTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wp4SVConfig);
            this.Name = "WP4ConfigTab";
            this.Size = new System.Drawing.Size(196, 178);
            this.configTabMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ContextMenuStrip configTabMenu;
        private System.Windows.Forms.ToolStripMenuItem configAdd;
        private System.Windows.Forms.ToolStripMenuItem configDel;
        private System.Windows.Forms.ToolStripMenuItem configChName;
        private System.Windows.Forms.ToolStripTextBox configTxtName;
        private System.Windows.Forms.TabControl wp4SVConfig;
    }
}
