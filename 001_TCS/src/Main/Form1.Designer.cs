namespace Main {
    partial class Form1 {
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
            this.btnConnect = new System.Windows.Forms.Button();
            this.lblMsg = new System.Windows.Forms.Label();
            this.lblPV = new System.Windows.Forms.Label();
            this.lblSV = new System.Windows.Forms.Label();
            this.lblOP = new System.Windows.Forms.Label();
            this.lblState = new System.Windows.Forms.Label();
            this.txtSV = new System.Windows.Forms.TextBox();
            this.btnSet = new System.Windows.Forms.Button();
            this.txtOP = new System.Windows.Forms.TextBox();
            this.btnOP = new System.Windows.Forms.Button();
            this.grid = new Main.CustomDataGridView();
            this.colSV = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMode = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colParam = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnSegment = new System.Windows.Forms.Button();
            this.btnRun = new System.Windows.Forms.Button();
            this.btnHold = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnCurve = new System.Windows.Forms.Button();
            this.cmbProgram = new System.Windows.Forms.ComboBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.colNo = new System.Windows.Forms.ColumnHeader();
            this.colPSV = new System.Windows.Forms.ColumnHeader();
            this.colPMode = new System.Windows.Forms.ColumnHeader();
            this.colPParam = new System.Windows.Forms.ColumnHeader();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(12, 12);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(75, 23);
            this.btnConnect.TabIndex = 0;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // lblMsg
            // 
            this.lblMsg.AutoSize = true;
            this.lblMsg.Location = new System.Drawing.Point(100, 17);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.TabIndex = 1;
            this.lblMsg.Text = "";
            // 
            // lblPV
            // 
            this.lblPV.AutoSize = true;
            this.lblPV.Location = new System.Drawing.Point(12, 45);
            this.lblPV.Name = "lblPV";
            this.lblPV.TabIndex = 2;
            this.lblPV.Text = "PV:";
            // 
            // lblSV
            // 
            this.lblSV.AutoSize = true;
            this.lblSV.Location = new System.Drawing.Point(140, 45);
            this.lblSV.Name = "lblSV";
            this.lblSV.TabIndex = 3;
            this.lblSV.Text = "SV:";
            // 
            // lblOP
            // 
            this.lblOP.AutoSize = true;
            this.lblOP.Location = new System.Drawing.Point(268, 45);
            this.lblOP.Name = "lblOP";
            this.lblOP.TabIndex = 4;
            this.lblOP.Text = "OP:";
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Location = new System.Drawing.Point(396, 45);
            this.lblState.Name = "lblState";
            this.lblState.TabIndex = 5;
            this.lblState.Text = "State:";
            // 
            // txtSV
            // 
            this.txtSV.Location = new System.Drawing.Point(12, 70);
            this.txtSV.Name = "txtSV";
            this.txtSV.Size = new System.Drawing.Size(80, 21);
            this.txtSV.TabIndex = 6;
            // 
            // btnSet
            // 
            this.btnSet.Location = new System.Drawing.Point(98, 69);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new System.Drawing.Size(75, 23);
            this.btnSet.TabIndex = 7;
            this.btnSet.Text = "Set";
            this.btnSet.UseVisualStyleBackColor = true;
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // txtOP
            // 
            this.txtOP.Location = new System.Drawing.Point(190, 70);
            this.txtOP.Name = "txtOP";
            this.txtOP.Size = new System.Drawing.Size(80, 21);
            this.txtOP.TabIndex = 8;
            // 
            // btnOP
            // 
            this.btnOP.Location = new System.Drawing.Point(276, 69);
            this.btnOP.Name = "btnOP";
            this.btnOP.Size = new System.Drawing.Size(75, 23);
            this.btnOP.TabIndex = 9;
            this.btnOP.Text = "Output";
            this.btnOP.UseVisualStyleBackColor = true;
            this.btnOP.Click += new System.EventHandler(this.btnOP_Click);
            // 
            // grid
            // 
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSV,
            this.colMode,
            this.colParam});
            this.grid.Location = new System.Drawing.Point(12, 105);
            this.grid.Name = "grid";
            this.grid.RowTemplate.Height = 23;
            this.grid.Size = new System.Drawing.Size(330, 250);
            this.grid.TabIndex = 10;
            // 
            // colSV
            // 
            this.colSV.HeaderText = "SV";
            this.colSV.Name = "colSV";
            // 
            // colMode
            // 
            this.colMode.HeaderText = "Mode";
            this.colMode.Items.AddRange(new object[] {
            "Speed",
            "Time"});
            this.colMode.Name = "colMode";
            // 
            // colParam
            // 
            this.colParam.HeaderText = "Param";
            this.colParam.Name = "colParam";
            // 
            // btnSegment
            // 
            this.btnSegment.Location = new System.Drawing.Point(350, 105);
            this.btnSegment.Name = "btnSegment";
            this.btnSegment.Size = new System.Drawing.Size(75, 23);
            this.btnSegment.TabIndex = 11;
            this.btnSegment.Text = "Segment";
            this.btnSegment.UseVisualStyleBackColor = true;
            this.btnSegment.Click += new System.EventHandler(this.btnSegment_Click);
            // 
            // btnRun
            // 
            this.btnRun.Location = new System.Drawing.Point(350, 134);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(75, 23);
            this.btnRun.TabIndex = 12;
            this.btnRun.Text = "Run";
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // btnHold
            // 
            this.btnHold.Location = new System.Drawing.Point(350, 163);
            this.btnHold.Name = "btnHold";
            this.btnHold.Size = new System.Drawing.Size(75, 23);
            this.btnHold.TabIndex = 13;
            this.btnHold.Text = "Hold";
            this.btnHold.UseVisualStyleBackColor = true;
            this.btnHold.Click += new System.EventHandler(this.btnHold_Click);
            // 
            // btnStop
            // 
            this.btnStop.Location = new System.Drawing.Point(350, 192);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(75, 23);
            this.btnStop.TabIndex = 14;
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnCurve
            // 
            this.btnCurve.Location = new System.Drawing.Point(350, 221);
            this.btnCurve.Name = "btnCurve";
            this.btnCurve.Size = new System.Drawing.Size(75, 23);
            this.btnCurve.TabIndex = 15;
            this.btnCurve.Text = "Curve";
            this.btnCurve.UseVisualStyleBackColor = true;
            this.btnCurve.Click += new System.EventHandler(this.btnCurve_Click);
            // 
            // cmbProgram
            // 
            this.cmbProgram.FormattingEnabled = true;
            this.cmbProgram.Location = new System.Drawing.Point(440, 106);
            this.cmbProgram.Name = "cmbProgram";
            this.cmbProgram.Size = new System.Drawing.Size(190, 20);
            this.cmbProgram.TabIndex = 16;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(440, 134);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(60, 23);
            this.btnSave.TabIndex = 17;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Location = new System.Drawing.Point(505, 134);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(60, 23);
            this.btnLoad.TabIndex = 18;
            this.btnLoad.Text = "Load";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(570, 134);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(60, 23);
            this.btnDelete.TabIndex = 19;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colNo,
            this.colPSV,
            this.colPMode,
            this.colPParam});
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(440, 163);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(190, 192);
            this.listView1.TabIndex = 20;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // colNo
            // 
            this.colNo.Text = "No.";
            this.colNo.Width = 40;
            // 
            // colPSV
            // 
            this.colPSV.Text = "SV";
            this.colPSV.Width = 50;
            // 
            // colPMode
            // 
            this.colPMode.Text = "Mode";
            this.colPMode.Width = 50;
            // 
            // colPParam
            // 
            this.colPParam.Text = "Param";
            this.colPParam.Width = 50;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(644, 367);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.cmbProgram);
            this.Controls.Add(this.btnCurve);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnHold);
            this.Controls.Add(this.btnRun);
            this.Controls.Add(this.btnSegment);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.btnOP);
            this.Controls.Add(this.txtOP);
            this.Controls.Add(this.btnSet);
            this.Controls.Add(this.txtSV);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.lblOP);
            this.Controls.Add(this.lblSV);
            this.Controls.Add(this.lblPV);
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.btnConnect);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Temperature control";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.Label lblPV;
        private System.Windows.Forms.Label lblSV;
        private System.Windows.Forms.Label lblOP;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.TextBox txtSV;
        private System.Windows.Forms.Button btnSet;
        private System.Windows.Forms.TextBox txtOP;
        private System.Windows.Forms.Button btnOP;
        private Main.CustomDataGridView grid;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSV;
        private System.Windows.Forms.DataGridViewComboBoxColumn colMode;
        private System.Windows.Forms.DataGridViewTextBoxColumn colParam;
        private System.Windows.Forms.Button btnSegment;
        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.Button btnHold;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnCurve;
        private System.Windows.Forms.ComboBox cmbProgram;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader colNo;
        private System.Windows.Forms.ColumnHeader colPSV;
        private System.Windows.Forms.ColumnHeader colPMode;
        private System.Windows.Forms.ColumnHeader colPParam;
        private System.Windows.Forms.Timer timer1;
    }
}
