namespace ADMIN.ADMIN.COMPONENTS
{
    partial class LED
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
            this.label1 = new System.Windows.Forms.Label();
            this.Leda = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(31, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "1";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // Leda
            // 
            this.Leda.BackgroundImage = global::ADMIN.Properties.Resources.B_LED_not_avail;
            this.Leda.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.Leda.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Leda.Location = new System.Drawing.Point(0, 13);
            this.Leda.Margin = new System.Windows.Forms.Padding(0);
            this.Leda.Name = "Leda";
            this.Leda.Size = new System.Drawing.Size(31, 31);
            this.Leda.TabIndex = 1;
            this.Leda.ForeColorChanged += new System.EventHandler(this.panel1_ForeColorChanged);
            this.Leda.Click += new System.EventHandler(this.panel1_Click);
            this.Leda.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // LED
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Leda);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MaximumSize = new System.Drawing.Size(31, 44);
            this.MinimumSize = new System.Drawing.Size(31, 33);
            this.Name = "LED";
            this.Size = new System.Drawing.Size(31, 44);
            this.Load += new System.EventHandler(this.LED_Load);
            this.ResumeLayout(false);

        }

        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.Panel Leda;
    }
}
