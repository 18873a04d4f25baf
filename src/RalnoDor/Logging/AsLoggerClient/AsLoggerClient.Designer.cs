namespace RalnoDor.Logging.AsLoggerClient
{
    partial class AsLoggerClient
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.connectButton = new System.Windows.Forms.Button();
            this.logOutputTextBox = new System.Windows.Forms.RichTextBox();
            this.RightClickMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.serverPortNumber = new System.Windows.Forms.TextBox();
            this.serverIpAddress = new System.Windows.Forms.ComboBox();
            this.infoCheckBox = new System.Windows.Forms.CheckBox();
            this.debugCheckBox = new System.Windows.Forms.CheckBox();
            this.errorCheckBox = new System.Windows.Forms.CheckBox();
            this.fatalCheckBox = new System.Windows.Forms.CheckBox();
            this.logOutputGridView = new System.Windows.Forms.DataGridView();
            this.TimeStamp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Level = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TaskName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Message = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tasksMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.stretchRodToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RightClickMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logOutputGridView)).BeginInit();
            this.tasksMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // connectButton
            // 
            this.connectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.connectButton.Location = new System.Drawing.Point(573, 1);
            this.connectButton.Name = "connectButton";
            this.connectButton.Size = new System.Drawing.Size(119, 22);
            this.connectButton.TabIndex = 0;
            this.connectButton.Text = "Connect";
            this.connectButton.UseVisualStyleBackColor = true;
            this.connectButton.Click += new System.EventHandler(this.connectButton_Click);
            // 
            // logOutputTextBox
            // 
            this.logOutputTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.logOutputTextBox.ContextMenuStrip = this.RightClickMenuStrip;
            this.logOutputTextBox.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.logOutputTextBox.Location = new System.Drawing.Point(1, 223);
            this.logOutputTextBox.Name = "logOutputTextBox";
            this.logOutputTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.logOutputTextBox.Size = new System.Drawing.Size(691, 37);
            this.logOutputTextBox.TabIndex = 3;
            this.logOutputTextBox.Text = "";
            // 
            // RightClickMenuStrip
            // 
            this.RightClickMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearToolStripMenuItem});
            this.RightClickMenuStrip.Name = "RightClickMenuStrip";
            this.RightClickMenuStrip.Size = new System.Drawing.Size(102, 26);
            // 
            // clearToolStripMenuItem
            // 
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            this.clearToolStripMenuItem.Size = new System.Drawing.Size(101, 22);
            this.clearToolStripMenuItem.Text = "Clear";
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            // 
            // serverPortNumber
            // 
            this.serverPortNumber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.serverPortNumber.Location = new System.Drawing.Point(522, 3);
            this.serverPortNumber.Name = "serverPortNumber";
            this.serverPortNumber.Size = new System.Drawing.Size(45, 20);
            this.serverPortNumber.TabIndex = 4;
            this.serverPortNumber.Text = "15622";
            // 
            // serverIpAddress
            // 
            this.serverIpAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.serverIpAddress.FormattingEnabled = true;
            this.serverIpAddress.Location = new System.Drawing.Point(3, 3);
            this.serverIpAddress.Name = "serverIpAddress";
            this.serverIpAddress.Size = new System.Drawing.Size(515, 21);
            this.serverIpAddress.TabIndex = 5;
            // 
            // infoCheckBox
            // 
            this.infoCheckBox.AutoSize = true;
            this.infoCheckBox.Checked = true;
            this.infoCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.infoCheckBox.Location = new System.Drawing.Point(12, 30);
            this.infoCheckBox.Name = "infoCheckBox";
            this.infoCheckBox.Size = new System.Drawing.Size(44, 17);
            this.infoCheckBox.TabIndex = 6;
            this.infoCheckBox.Text = "Info";
            this.infoCheckBox.UseVisualStyleBackColor = true;
            this.infoCheckBox.CheckedChanged += new System.EventHandler(this.infoCheckBox_CheckedChanged);
            // 
            // debugCheckBox
            // 
            this.debugCheckBox.AutoSize = true;
            this.debugCheckBox.Checked = true;
            this.debugCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.debugCheckBox.Location = new System.Drawing.Point(63, 30);
            this.debugCheckBox.Name = "debugCheckBox";
            this.debugCheckBox.Size = new System.Drawing.Size(58, 17);
            this.debugCheckBox.TabIndex = 7;
            this.debugCheckBox.Text = "Debug";
            this.debugCheckBox.UseVisualStyleBackColor = true;
            this.debugCheckBox.CheckedChanged += new System.EventHandler(this.debugCheckBox_CheckedChanged);
            // 
            // errorCheckBox
            // 
            this.errorCheckBox.AutoSize = true;
            this.errorCheckBox.Checked = true;
            this.errorCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.errorCheckBox.Location = new System.Drawing.Point(127, 30);
            this.errorCheckBox.Name = "errorCheckBox";
            this.errorCheckBox.Size = new System.Drawing.Size(48, 17);
            this.errorCheckBox.TabIndex = 8;
            this.errorCheckBox.Text = "Error";
            this.errorCheckBox.UseVisualStyleBackColor = true;
            this.errorCheckBox.CheckedChanged += new System.EventHandler(this.errorCheckBox_CheckedChanged);
            // 
            // fatalCheckBox
            // 
            this.fatalCheckBox.AutoSize = true;
            this.fatalCheckBox.Checked = true;
            this.fatalCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.fatalCheckBox.Location = new System.Drawing.Point(181, 30);
            this.fatalCheckBox.Name = "fatalCheckBox";
            this.fatalCheckBox.Size = new System.Drawing.Size(49, 17);
            this.fatalCheckBox.TabIndex = 9;
            this.fatalCheckBox.Text = "Fatal";
            this.fatalCheckBox.UseVisualStyleBackColor = true;
            this.fatalCheckBox.CheckedChanged += new System.EventHandler(this.fatalCheckBox_CheckedChanged);
            // 
            // logOutputGridView
            // 
            this.logOutputGridView.AllowUserToDeleteRows = false;
            this.logOutputGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.logOutputGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.logOutputGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.TimeStamp,
            this.Level,
            this.TaskName,
            this.Message});
            this.logOutputGridView.ContextMenuStrip = this.RightClickMenuStrip;
            this.logOutputGridView.Location = new System.Drawing.Point(1, 53);
            this.logOutputGridView.Name = "logOutputGridView";
            this.logOutputGridView.ReadOnly = true;
            this.logOutputGridView.RowHeadersVisible = false;
            this.logOutputGridView.Size = new System.Drawing.Size(691, 347);
            this.logOutputGridView.TabIndex = 10;
            // 
            // TimeStamp
            // 
            this.TimeStamp.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.TimeStamp.HeaderText = "Time Stamp";
            this.TimeStamp.Name = "TimeStamp";
            this.TimeStamp.ReadOnly = true;
            this.TimeStamp.Width = 88;
            // 
            // Level
            // 
            this.Level.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Level.HeaderText = "Level";
            this.Level.Name = "Level";
            this.Level.ReadOnly = true;
            this.Level.Width = 58;
            // 
            // TaskName
            // 
            this.TaskName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.TaskName.HeaderText = "Task";
            this.TaskName.Name = "TaskName";
            this.TaskName.ReadOnly = true;
            this.TaskName.Width = 56;
            // 
            // Message
            // 
            this.Message.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Message.HeaderText = "Message";
            this.Message.Name = "Message";
            this.Message.ReadOnly = true;
            // 
            // tasksMenuStrip
            // 
            this.tasksMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stretchRodToolStripMenuItem});
            this.tasksMenuStrip.Name = "tasksMenuStrip";
            this.tasksMenuStrip.Size = new System.Drawing.Size(133, 26);
            // 
            // stretchRodToolStripMenuItem
            // 
            this.stretchRodToolStripMenuItem.Name = "stretchRodToolStripMenuItem";
            this.stretchRodToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.stretchRodToolStripMenuItem.Text = "StretchRod";
            // 
            // AsLoggerClient
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(693, 400);
            this.Controls.Add(this.logOutputGridView);
            this.Controls.Add(this.fatalCheckBox);
            this.Controls.Add(this.errorCheckBox);
            this.Controls.Add(this.debugCheckBox);
            this.Controls.Add(this.infoCheckBox);
            this.Controls.Add(this.serverIpAddress);
            this.Controls.Add(this.serverPortNumber);
            this.Controls.Add(this.logOutputTextBox);
            this.Controls.Add(this.connectButton);
            this.Name = "AsLoggerClient";
            this.Text = "AsLoggerClient";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AsLoggerClient_FormClosing);
            this.Load += new System.EventHandler(this.AsLoggerClient_Load);
            this.RightClickMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.logOutputGridView)).EndInit();
            this.tasksMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button connectButton;
        private System.Windows.Forms.RichTextBox logOutputTextBox;
        private System.Windows.Forms.TextBox serverPortNumber;
        private System.Windows.Forms.ComboBox serverIpAddress;
        private System.Windows.Forms.ContextMenuStrip RightClickMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem clearToolStripMenuItem;
        private System.Windows.Forms.CheckBox infoCheckBox;
        private System.Windows.Forms.CheckBox debugCheckBox;
        private System.Windows.Forms.CheckBox errorCheckBox;
        private System.Windows.Forms.CheckBox fatalCheckBox;
        private System.Windows.Forms.DataGridView logOutputGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn TimeStamp;
        private System.Windows.Forms.DataGridViewTextBoxColumn Level;
        private System.Windows.Forms.DataGridViewTextBoxColumn TaskName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Message;
        private System.Windows.Forms.ContextMenuStrip tasksMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem stretchRodToolStripMenuItem;
    }
}
