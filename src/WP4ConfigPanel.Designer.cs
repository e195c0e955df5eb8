namespace WebProxy4
{
    partial class WP4ConfigPanel
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.chkUseCryptTime = new System.Windows.Forms.CheckBox();
			this.chkUse3DES = new System.Windows.Forms.CheckBox();
			this.txtCryptKey = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.txtProxyPort = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.chkUseProxy = new System.Windows.Forms.CheckBox();
			this.chkUseProxyAuth = new System.Windows.Forms.CheckBox();
			this.txtProxyPass = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.txtProxyUser = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.txtProxyServ = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkUseAuth = new System.Windows.Forms.CheckBox();
			this.txtServPass = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtServUser = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.txtServURL = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.groupBox4.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.linkLabel1);
			this.groupBox4.Controls.Add(this.chkUseCryptTime);
			this.groupBox4.Controls.Add(this.chkUse3DES);
			this.groupBox4.Controls.Add(this.txtCryptKey);
			this.groupBox4.Controls.Add(this.label18);
			this.groupBox4.Location = new System.Drawing.Point(3, 207);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(282, 68);
			this.groupBox4.TabIndex = 56;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "暗号化設定";
			// 
			// linkLabel1
			// 
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.LinkColor = System.Drawing.Color.Red;
			this.linkLabel1.Location = new System.Drawing.Point(235, 43);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(41, 12);
			this.linkLabel1.TabIndex = 13;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "注意！";
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// chkUseCryptTime
			// 
			this.chkUseCryptTime.AutoSize = true;
			this.chkUseCryptTime.Checked = true;
			this.chkUseCryptTime.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkUseCryptTime.Location = new System.Drawing.Point(142, 18);
			this.chkUseCryptTime.Name = "chkUseCryptTime";
			this.chkUseCryptTime.Size = new System.Drawing.Size(134, 16);
			this.chkUseCryptTime.TabIndex = 11;
			this.chkUseCryptTime.Text = "現在時刻をキーに付加";
			this.chkUseCryptTime.UseVisualStyleBackColor = true;
			// 
			// chkUse3DES
			// 
			this.chkUse3DES.AutoSize = true;
			this.chkUse3DES.Location = new System.Drawing.Point(10, 18);
			this.chkUse3DES.Name = "chkUse3DES";
			this.chkUse3DES.Size = new System.Drawing.Size(120, 16);
			this.chkUse3DES.TabIndex = 10;
			this.chkUse3DES.Text = "暗号化有効(3DES)";
			this.chkUse3DES.UseVisualStyleBackColor = true;
			// 
			// txtCryptKey
			// 
			this.txtCryptKey.Location = new System.Drawing.Point(75, 40);
			this.txtCryptKey.Name = "txtCryptKey";
			this.txtCryptKey.Size = new System.Drawing.Size(149, 19);
			this.txtCryptKey.TabIndex = 12;
			this.txtCryptKey.Text = "hogefugehogege";
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(8, 43);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(61, 12);
			this.label18.TabIndex = 0;
			this.label18.Text = "暗号化キー";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.txtProxyPort);
			this.groupBox2.Controls.Add(this.label15);
			this.groupBox2.Controls.Add(this.chkUseProxy);
			this.groupBox2.Controls.Add(this.chkUseProxyAuth);
			this.groupBox2.Controls.Add(this.txtProxyPass);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.txtProxyUser);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.txtProxyServ);
			this.groupBox2.Controls.Add(this.label9);
			this.groupBox2.Location = new System.Drawing.Point(3, 105);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(282, 96);
			this.groupBox2.TabIndex = 55;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "プロキシ設定";
			// 
			// txtProxyPort
			// 
			this.txtProxyPort.Location = new System.Drawing.Point(224, 16);
			this.txtProxyPort.Name = "txtProxyPort";
			this.txtProxyPort.Size = new System.Drawing.Size(52, 19);
			this.txtProxyPort.TabIndex = 11;
			this.txtProxyPort.Text = "8080";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(213, 19);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(11, 12);
			this.label15.TabIndex = 10;
			this.label15.Text = "：";
			// 
			// chkUseProxy
			// 
			this.chkUseProxy.AutoSize = true;
			this.chkUseProxy.Location = new System.Drawing.Point(199, 43);
			this.chkUseProxy.Name = "chkUseProxy";
			this.chkUseProxy.Size = new System.Drawing.Size(81, 16);
			this.chkUseProxy.TabIndex = 8;
			this.chkUseProxy.Text = "Proxyを使う";
			this.chkUseProxy.UseVisualStyleBackColor = true;
			// 
			// chkUseProxyAuth
			// 
			this.chkUseProxyAuth.AutoSize = true;
			this.chkUseProxyAuth.Location = new System.Drawing.Point(199, 68);
			this.chkUseProxyAuth.Name = "chkUseProxyAuth";
			this.chkUseProxyAuth.Size = new System.Drawing.Size(77, 16);
			this.chkUseProxyAuth.TabIndex = 9;
			this.chkUseProxyAuth.Text = "Proxy認証";
			this.chkUseProxyAuth.UseVisualStyleBackColor = true;
			// 
			// txtProxyPass
			// 
			this.txtProxyPass.Location = new System.Drawing.Point(71, 66);
			this.txtProxyPass.Name = "txtProxyPass";
			this.txtProxyPass.PasswordChar = '*';
			this.txtProxyPass.Size = new System.Drawing.Size(122, 19);
			this.txtProxyPass.TabIndex = 7;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(8, 69);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(52, 12);
			this.label7.TabIndex = 4;
			this.label7.Text = "パスワード";
			// 
			// txtProxyUser
			// 
			this.txtProxyUser.Location = new System.Drawing.Point(71, 41);
			this.txtProxyUser.Name = "txtProxyUser";
			this.txtProxyUser.Size = new System.Drawing.Size(122, 19);
			this.txtProxyUser.TabIndex = 6;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(8, 44);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(57, 12);
			this.label8.TabIndex = 2;
			this.label8.Text = "ユーザー名";
			// 
			// txtProxyServ
			// 
			this.txtProxyServ.Location = new System.Drawing.Point(71, 16);
			this.txtProxyServ.Name = "txtProxyServ";
			this.txtProxyServ.Size = new System.Drawing.Size(142, 19);
			this.txtProxyServ.TabIndex = 5;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(8, 19);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(43, 12);
			this.label9.TabIndex = 0;
			this.label9.Text = "プロキシ";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkUseAuth);
			this.groupBox1.Controls.Add(this.txtServPass);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.txtServUser);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.txtServURL);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Location = new System.Drawing.Point(3, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(282, 96);
			this.groupBox1.TabIndex = 54;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "サーバ設定";
			// 
			// chkUseAuth
			// 
			this.chkUseAuth.AutoSize = true;
			this.chkUseAuth.Location = new System.Drawing.Point(199, 44);
			this.chkUseAuth.Name = "chkUseAuth";
			this.chkUseAuth.Size = new System.Drawing.Size(77, 16);
			this.chkUseAuth.TabIndex = 4;
			this.chkUseAuth.Text = "Basic認証";
			this.chkUseAuth.UseVisualStyleBackColor = true;
			// 
			// txtServPass
			// 
			this.txtServPass.Location = new System.Drawing.Point(71, 66);
			this.txtServPass.Name = "txtServPass";
			this.txtServPass.PasswordChar = '*';
			this.txtServPass.Size = new System.Drawing.Size(122, 19);
			this.txtServPass.TabIndex = 3;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(8, 69);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(52, 12);
			this.label6.TabIndex = 4;
			this.label6.Text = "パスワード";
			// 
			// txtServUser
			// 
			this.txtServUser.Location = new System.Drawing.Point(71, 41);
			this.txtServUser.Name = "txtServUser";
			this.txtServUser.Size = new System.Drawing.Size(122, 19);
			this.txtServUser.TabIndex = 2;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 44);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(57, 12);
			this.label5.TabIndex = 2;
			this.label5.Text = "ユーザー名";
			// 
			// txtServURL
			// 
			this.txtServURL.Location = new System.Drawing.Point(71, 16);
			this.txtServURL.Name = "txtServURL";
			this.txtServURL.Size = new System.Drawing.Size(205, 19);
			this.txtServURL.TabIndex = 1;
			this.txtServURL.Text = "http://";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 19);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(27, 12);
			this.label4.TabIndex = 0;
			this.label4.Text = "URL";
			// 
			// WP4ConfigPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Name = "WP4ConfigPanel";
			this.Size = new System.Drawing.Size(293, 281);
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

        }

		#endregion
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox chkUseCryptTime;
		private System.Windows.Forms.CheckBox chkUse3DES;
		private System.Windows.Forms.TextBox txtCryptKey;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox txtProxyPort;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.CheckBox chkUseProxy;
		private System.Windows.Forms.CheckBox chkUseProxyAuth;
		private System.Windows.Forms.TextBox txtProxyPass;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txtProxyUser;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox txtProxyServ;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkUseAuth;
		private System.Windows.Forms.TextBox txtServPass;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtServUser;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtServURL;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.LinkLabel linkLabel1;
	}
}
