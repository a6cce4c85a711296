/*
 * A Windows Forms window that runs a local game server, shows its log output and sends console
 * commands to it. The constructor subscribes to the server's two log events, initializes the
 * client and loads the shared view distance into its control. Run copies the view distance into
 * shared static state, starts the world and then opens the network port. Stop and closing the
 * window both go through WorldClosing to request a world shutdown, and the load and close handlers
 * pair TimeBeginPeriod with TimeEndPeriod.
 */
using NorroVel;
using VelleMex.Util;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System;
using MvkLauncher;

namespace MvkRunServer
{
    public class FormServer : Form
    {
        /// <summary>
        /// Created once in the constructor and used by every handler. Its Logged and LogDebug
        /// events are the only source of the text shown in the two log boxes.
        /// </summary>
        private LocalServer locServer;

        private IContainer components;
        private Button buttonRun;
        private TextBox textBoxLog;
        private Button buttonStop;
        private NumericUpDown numericUpDownPort;
        private TextBox textBoxCommand;
        private Button buttonSend;
        private Label label1;
        private Label label2;
        private NumericUpDown numericUpDownOverview;

        private TextBox textBoxLogServer;
        
        public FormServer()
        {
            this.InitializeComponent();

            this.locServer = new LocalServer();
            this.locServer.Logged += this.LocServer_Logged;
            this.locServer.LogDebug += this.LocServer_LogDebug;

            // Run later passes Client.GetIndexVersion() to StartServer.
            Client.InitializedAll();
            Client.SetLanguage(1);

            // The control accepts only 2 to 32; a value outside that range throws.
            this.numericUpDownOverview.Value = MvkStatic.OverviewChunkMaxNet;
        }

        private void LocServer_LogDebug(object sender, StringEventArgs e)
        {
            // Server events may arrive on other threads; Invoke runs this on the UI thread and
            // blocks the caller until it finishes.
            if (this.InvokeRequired)
            {
                this.Invoke(new StringEventHandler(this.LocServer_LogDebug), new object[] { sender, e });
                return;
            }
            // The whole box is replaced rather than appended to, so it shows only the most recent
            // debug text.
            this.textBoxLogServer.Text = e.Text;
        }

        private void LocServer_Logged(object sender, StringEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new StringEventHandler(this.LocServer_Logged), new object[] { sender, e });
                return;
            }

            string log = this.textBoxLog.Text;
            // Newest entries come first, so keeping the first 5000 characters drops the oldest
            // text, possibly mid-line. The box holds at most 5000 characters plus the new entry.
            if (log.Length > 5000) { log = this.textBoxLog.Text.Substring(0, 5000); }
            // For example, with 6000 characters already shown, 1000 are cut off the end before the
            // new entry and a line break go on top.
            this.textBoxLog.Text = e.Text + "\r\n" + log;
        }

        private void ButtonRun_Click(object sender, System.EventArgs e)
        {
            // This must be set before StartServer so the new world uses the chosen view distance.
            MvkStatic.OverviewChunkMaxNet = (int)this.numericUpDownOverview.Value;
            this.locServer.StartServer(1, Client.GetIndexVersion(), true);
            // The port control allows 0 to 65000 and starts at 32021.
            this.locServer.OpenNet((int)this.numericUpDownPort.Value);
        }

        private void ButtonStop_Click(object sender, System.EventArgs e)
        {
            this.WorldClosing();
        }

        private void ButtonSend_Click(object sender, System.EventArgs e)
        {
            this.locServer.ExecutionCommandConsole(this.textBoxCommand.Text);
            // The box is cleared after every send, whatever the command did.
            this.textBoxCommand.Text = "";
        }

        private void FormServer_Load(object sender, EventArgs e)
        {
            WinApi.TimeBeginPeriod(1U);
        }

        private void FormServer_FormClosed(object sender, FormClosedEventArgs e)
        {
            // This must match the period passed to TimeBeginPeriod on load.
            WinApi.TimeEndPeriod(1U);
        }

        private void FormServer_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.WorldClosing())
            {
                // Closing is cancelled whenever a world was running. The window closes only on a
                // later attempt, once IsStartWorld is false.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Returns true only when a world shutdown was requested.
        /// </summary>
        private bool WorldClosing()
        {
            // When no world is running, nothing is sent and false lets a pending form close go
            // ahead.
            if (this.locServer.IsStartWorld)
            {
                this.locServer.ExitingWorld("");
                return true;
            }
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton is buttonSend, so pressing Enter sends the command text. The view distance
        /// control starts at 2 until the constructor overwrites it.
        /// </summary>
        private void InitializeComponent()
        {
            buttonRun = new Button();
            textBoxLog = new TextBox();
            buttonStop = new Button();
            numericUpDownPort = new NumericUpDown();
            textBoxCommand = new TextBox();
            buttonSend = new Button();
            label1 = new Label();
            label2 = new Label();
            numericUpDownOverview = new NumericUpDown();
            textBoxLogServer = new TextBox();
            ((ISupportInitialize)numericUpDownPort).BeginInit();
            ((ISupportInitialize)numericUpDownOverview).BeginInit();
            SuspendLayout();
            // 
            // buttonRun
            // 
            buttonRun.Location = new Point(218, 12);
            buttonRun.Name = "buttonRun";
            buttonRun.Size = new Size(75, 23);
            buttonRun.TabIndex = 0;
            buttonRun.Text = "Run";
            buttonRun.UseVisualStyleBackColor = true;
            buttonRun.Click += ButtonRun_Click;
            // 
            // textBoxLog
            // 
            textBoxLog.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            textBoxLog.Location = new Point(354, 67);
            textBoxLog.Multiline = true;
            textBoxLog.Name = "textBoxLog";
            textBoxLog.ReadOnly = true;
            textBoxLog.ScrollBars = ScrollBars.Both;
            textBoxLog.Size = new Size(629, 474);
            textBoxLog.TabIndex = 1;
            // 
            // buttonStop
            // 
            buttonStop.Location = new Point(299, 12);
            buttonStop.Name = "buttonStop";
            buttonStop.Size = new Size(75, 23);
            buttonStop.TabIndex = 2;
            buttonStop.Text = "Stop";
            buttonStop.UseVisualStyleBackColor = true;
            buttonStop.Click += ButtonStop_Click;
            // 
            // numericUpDownPort
            // 
            numericUpDownPort.Location = new Point(143, 15);
            numericUpDownPort.Maximum = new decimal(new int[] { 65000, 0, 0, 0 });
            numericUpDownPort.Name = "numericUpDownPort";
            numericUpDownPort.Size = new Size(69, 20);
            numericUpDownPort.TabIndex = 3;
            numericUpDownPort.Value = new decimal(new int[] { 32021, 0, 0, 0 });
            // 
            // textBoxCommand
            // 
            textBoxCommand.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxCommand.Location = new Point(12, 41);
            textBoxCommand.Name = "textBoxCommand";
            textBoxCommand.Size = new Size(890, 20);
            textBoxCommand.TabIndex = 4;
            // 
            // buttonSend
            // 
            buttonSend.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonSend.Location = new Point(908, 38);
            buttonSend.Name = "buttonSend";
            buttonSend.Size = new Size(75, 23);
            buttonSend.TabIndex = 5;
            buttonSend.Text = "Send";
            buttonSend.UseVisualStyleBackColor = true;
            buttonSend.Click += ButtonSend_Click;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(111, 17);
            label1.Name = "label1";
            label1.Size = new Size(32, 13);
            label1.TabIndex = 6;
            label1.Text = "Порт";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(12, 17);
            label2.Name = "label2";
            label2.Size = new Size(39, 13);
            label2.TabIndex = 7;
            label2.Text = "Обзор";
            // 
            // numericUpDownOverview
            // 
            numericUpDownOverview.Location = new Point(57, 15);
            numericUpDownOverview.Maximum = new decimal(new int[] { 32, 0, 0, 0 });
            numericUpDownOverview.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            numericUpDownOverview.Name = "numericUpDownOverview";
            numericUpDownOverview.Size = new Size(48, 20);
            numericUpDownOverview.TabIndex = 8;
            numericUpDownOverview.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // textBoxLogServer
            // 
            textBoxLogServer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            textBoxLogServer.Location = new Point(12, 67);
            textBoxLogServer.Multiline = true;
            textBoxLogServer.Name = "textBoxLogServer";
            textBoxLogServer.ReadOnly = true;
            textBoxLogServer.ScrollBars = ScrollBars.Both;
            textBoxLogServer.Size = new Size(336, 474);
            textBoxLogServer.TabIndex = 9;
            // 
            // FormServer
            // 
            AcceptButton = buttonSend;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(995, 553);
            Controls.Add(textBoxLogServer);
            Controls.Add(numericUpDownOverview);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(buttonSend);
            Controls.Add(textBoxCommand);
            Controls.Add(numericUpDownPort);
            Controls.Add(buttonStop);
            Controls.Add(textBoxLog);
            Controls.Add(buttonRun);
            Name = "FormServer";
            Text = "VelleMex";
            FormClosing += FormServer_FormClosing;
            FormClosed += FormServer_FormClosed;
            Load += FormServer_Load;
            ((ISupportInitialize)numericUpDownPort).EndInit();
            ((ISupportInitialize)numericUpDownOverview).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
