namespace FirmwareUpdater
{
    partial class Form1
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
            this.comboBoxExPrinters = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.buttonX1 = new DevComponents.DotNetBar.ButtonX();
            this.buttonX2 = new DevComponents.DotNetBar.ButtonX();
            this.labelXMsg = new DevComponents.DotNetBar.LabelX();
            this.backgroundWorkerUpdateFirmware = new System.ComponentModel.BackgroundWorker();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.progressBarXUpdating = new DevComponents.DotNetBar.Controls.ProgressBarX();
            this.SuspendLayout();
            // 
            // comboBoxExPrinters
            // 
            this.comboBoxExPrinters.DisplayMember = "Text";
            this.comboBoxExPrinters.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxExPrinters.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxExPrinters.FormattingEnabled = true;
            this.comboBoxExPrinters.ItemHeight = 16;
            this.comboBoxExPrinters.Location = new System.Drawing.Point(68, 20);
            this.comboBoxExPrinters.Name = "comboBoxExPrinters";
            this.comboBoxExPrinters.Size = new System.Drawing.Size(333, 22);
            this.comboBoxExPrinters.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.comboBoxExPrinters.TabIndex = 0;
            this.comboBoxExPrinters.SelectedIndexChanged += new System.EventHandler(this.comboBoxExPrinters_SelectedIndexChanged);
            // 
            // buttonX1
            // 
            this.buttonX1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX1.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonX1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonX1.Location = new System.Drawing.Point(84, 225);
            this.buttonX1.Name = "buttonX1";
            this.buttonX1.Size = new System.Drawing.Size(114, 38);
            this.buttonX1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonX1.TabIndex = 1;
            this.buttonX1.Text = "Update Firmware";
            this.buttonX1.Click += new System.EventHandler(this.buttonX1_Click);
            // 
            // buttonX2
            // 
            this.buttonX2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX2.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonX2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonX2.Location = new System.Drawing.Point(214, 225);
            this.buttonX2.Name = "buttonX2";
            this.buttonX2.Size = new System.Drawing.Size(114, 38);
            this.buttonX2.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonX2.TabIndex = 2;
            this.buttonX2.Text = "Close";
            this.buttonX2.Click += new System.EventHandler(this.buttonX2_Click);
            // 
            // labelXMsg
            // 
            // 
            // 
            // 
            this.labelXMsg.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelXMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelXMsg.Location = new System.Drawing.Point(12, 48);
            this.labelXMsg.Name = "labelXMsg";
            this.labelXMsg.Size = new System.Drawing.Size(404, 171);
            this.labelXMsg.TabIndex = 3;
            // 
            // backgroundWorkerUpdateFirmware
            // 
            this.backgroundWorkerUpdateFirmware.WorkerReportsProgress = true;
            this.backgroundWorkerUpdateFirmware.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerUpdateFirmware_DoWork);
            this.backgroundWorkerUpdateFirmware.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerUpdateFirmware_ProgressChanged);
            this.backgroundWorkerUpdateFirmware.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerUpdateFirmware_RunWorkerCompleted);
            // 
            // labelX1
            // 
            this.labelX1.AutoSize = true;
            // 
            // 
            // 
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelX1.Location = new System.Drawing.Point(12, 22);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(41, 17);
            this.labelX1.TabIndex = 5;
            this.labelX1.Text = "Printer";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // progressBarXUpdating
            // 
            // 
            // 
            // 
            this.progressBarXUpdating.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.progressBarXUpdating.ChunkColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.progressBarXUpdating.ChunkColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.progressBarXUpdating.Location = new System.Drawing.Point(68, 72);
            this.progressBarXUpdating.Name = "progressBarXUpdating";
            this.progressBarXUpdating.Size = new System.Drawing.Size(333, 42);
            this.progressBarXUpdating.TabIndex = 6;
            this.progressBarXUpdating.Text = "Starting Update...";
            this.progressBarXUpdating.TextVisible = true;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(428, 275);
            this.Controls.Add(this.progressBarXUpdating);
            this.Controls.Add(this.labelX1);
            this.Controls.Add(this.labelXMsg);
            this.Controls.Add(this.buttonX2);
            this.Controls.Add(this.buttonX1);
            this.Controls.Add(this.comboBoxExPrinters);
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "LX900 Firmware Updater";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxExPrinters;
        private DevComponents.DotNetBar.ButtonX buttonX1;
        private DevComponents.DotNetBar.ButtonX buttonX2;
        private DevComponents.DotNetBar.LabelX labelXMsg;
        private System.ComponentModel.BackgroundWorker backgroundWorkerUpdateFirmware;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.Controls.ProgressBarX progressBarXUpdating;
    }
}
