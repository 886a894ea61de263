namespace IP_Konfig
{
    partial class Form1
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
            this.listAdresy = new System.Windows.Forms.ListBox();
            this.labelNazwa = new System.Windows.Forms.Label();
            this.tbNazwa = new System.Windows.Forms.TextBox();
            this.labelKarta = new System.Windows.Forms.Label();
            this.tbKarta = new System.Windows.Forms.TextBox();
            this.labelIP = new System.Windows.Forms.Label();
            this.tbIP = new System.Windows.Forms.TextBox();
            this.labelMaska = new System.Windows.Forms.Label();
            this.tbMaska = new System.Windows.Forms.TextBox();
            this.labelBrama = new System.Windows.Forms.Label();
            this.tbBrama = new System.Windows.Forms.TextBox();
            this.labelDNS1 = new System.Windows.Forms.Label();
            this.tbDNS1 = new System.Windows.Forms.TextBox();
            this.labelDNS2 = new System.Windows.Forms.Label();
            this.tbDNS2 = new System.Windows.Forms.TextBox();
            this.btnDodaj = new System.Windows.Forms.Button();
            this.btnZapisz = new System.Windows.Forms.Button();
            this.btnUsun = new System.Windows.Forms.Button();
            this.cbDHCP = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // listAdresy
            // 
            this.listAdresy.Location = new System.Drawing.Point(12, 12);
            this.listAdresy.Name = "listAdresy";
            this.listAdresy.Size = new System.Drawing.Size(245, 238);
            this.listAdresy.TabIndex = 0;
            this.listAdresy.SelectedIndexChanged += new System.EventHandler(this.listAdresy_SelectedIndexChanged);
            // 
            // labelNazwa
            // 
            this.labelNazwa.AutoSize = true;
            this.labelNazwa.Location = new System.Drawing.Point(270, 15);
            this.labelNazwa.Name = "labelNazwa";
            this.labelNazwa.Size = new System.Drawing.Size(60, 13);
            this.labelNazwa.Text = "Nazwa:";
            // 
            // tbNazwa
            // 
            this.tbNazwa.Location = new System.Drawing.Point(340, 12);
            this.tbNazwa.Name = "tbNazwa";
            this.tbNazwa.Size = new System.Drawing.Size(160, 20);
            this.tbNazwa.TabIndex = 1;
            // 
            // labelKarta
            // 
            this.labelKarta.AutoSize = true;
            this.labelKarta.Location = new System.Drawing.Point(270, 41);
            this.labelKarta.Name = "labelKarta";
            this.labelKarta.Size = new System.Drawing.Size(60, 13);
            this.labelKarta.Text = "Karta:";
            // 
            // tbKarta
            // 
            this.tbKarta.Location = new System.Drawing.Point(340, 38);
            this.tbKarta.Name = "tbKarta";
            this.tbKarta.Size = new System.Drawing.Size(160, 20);
            this.tbKarta.TabIndex = 2;
            // 
            // labelIP
            // 
            this.labelIP.AutoSize = true;
            this.labelIP.Location = new System.Drawing.Point(270, 67);
            this.labelIP.Name = "labelIP";
            this.labelIP.Size = new System.Drawing.Size(60, 13);
            this.labelIP.Text = "IP:";
            // 
            // tbIP
            // 
            this.tbIP.Location = new System.Drawing.Point(340, 64);
            this.tbIP.Name = "tbIP";
            this.tbIP.Size = new System.Drawing.Size(160, 20);
            this.tbIP.TabIndex = 3;
            // 
            // labelMaska
            // 
            this.labelMaska.AutoSize = true;
            this.labelMaska.Location = new System.Drawing.Point(270, 93);
            this.labelMaska.Name = "labelMaska";
            this.labelMaska.Size = new System.Drawing.Size(60, 13);
            this.labelMaska.Text = "Maska:";
            // 
            // tbMaska
            // 
            this.tbMaska.Location = new System.Drawing.Point(340, 90);
            this.tbMaska.Name = "tbMaska";
            this.tbMaska.Size = new System.Drawing.Size(160, 20);
            this.tbMaska.TabIndex = 4;
            // 
            // labelBrama
            // 
            this.labelBrama.AutoSize = true;
            this.labelBrama.Location = new System.Drawing.Point(270, 119);
            this.labelBrama.Name = "labelBrama";
            this.labelBrama.Size = new System.Drawing.Size(60, 13);
            this.labelBrama.Text = "Brama:";
            // 
            // tbBrama
            // 
            this.tbBrama.Location = new System.Drawing.Point(340, 116);
            this.tbBrama.Name = "tbBrama";
            this.tbBrama.Size = new System.Drawing.Size(160, 20);
            this.tbBrama.TabIndex = 5;
            // 
            // labelDNS1
            // 
            this.labelDNS1.AutoSize = true;
            this.labelDNS1.Location = new System.Drawing.Point(270, 145);
            this.labelDNS1.Name = "labelDNS1";
            this.labelDNS1.Size = new System.Drawing.Size(60, 13);
            this.labelDNS1.Text = "DNS1:";
            // 
            // tbDNS1
            // 
            this.tbDNS1.Location = new System.Drawing.Point(340, 142);
            this.tbDNS1.Name = "tbDNS1";
            this.tbDNS1.Size = new System.Drawing.Size(160, 20);
            this.tbDNS1.TabIndex = 6;
            // 
            // labelDNS2
            // 
            this.labelDNS2.AutoSize = true;
            this.labelDNS2.Location = new System.Drawing.Point(270, 171);
            this.labelDNS2.Name = "labelDNS2";
            this.labelDNS2.Size = new System.Drawing.Size(60, 13);
            this.labelDNS2.Text = "DNS2:";
            // 
            // tbDNS2
            // 
            this.tbDNS2.Location = new System.Drawing.Point(340, 168);
            this.tbDNS2.Name = "tbDNS2";
            this.tbDNS2.Size = new System.Drawing.Size(160, 20);
            this.tbDNS2.TabIndex = 7;
            // 
            // cbDHCP
            // 
            this.cbDHCP.AutoSize = true;
            this.cbDHCP.Location = new System.Drawing.Point(340, 194);
            this.cbDHCP.Name = "cbDHCP";
            this.cbDHCP.Size = new System.Drawing.Size(56, 17);
            this.cbDHCP.TabIndex = 8;
            this.cbDHCP.Text = "DHCP";
            this.cbDHCP.UseVisualStyleBackColor = true;
            // 
            // btnDodaj
            // 
            this.btnDodaj.Location = new System.Drawing.Point(270, 224);
            this.btnDodaj.Name = "btnDodaj";
            this.btnDodaj.Size = new System.Drawing.Size(75, 23);
            this.btnDodaj.TabIndex = 9;
            this.btnDodaj.Text = "Dodaj";
            this.btnDodaj.UseVisualStyleBackColor = true;
            this.btnDodaj.Click += new System.EventHandler(this.btnDodaj_Click);
            // 
            // btnZapisz
            // 
            this.btnZapisz.Location = new System.Drawing.Point(355, 224);
            this.btnZapisz.Name = "btnZapisz";
            this.btnZapisz.Size = new System.Drawing.Size(75, 23);
            this.btnZapisz.TabIndex = 10;
            this.btnZapisz.Text = "Zapisz";
            this.btnZapisz.UseVisualStyleBackColor = true;
            this.btnZapisz.Click += new System.EventHandler(this.btnZapisz_Click);
            // 
            // btnUsun
            // 
            this.btnUsun.Location = new System.Drawing.Point(440, 224);
            this.btnUsun.Name = "btnUsun";
            this.btnUsun.Size = new System.Drawing.Size(75, 23);
            this.btnUsun.TabIndex = 11;
            this.btnUsun.Text = "Usuń";
            this.btnUsun.UseVisualStyleBackColor = true;
            this.btnUsun.Click += new System.EventHandler(this.btnUsun_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(527, 260);
            this.Controls.Add(this.listAdresy);
            this.Controls.Add(this.labelNazwa);
            this.Controls.Add(this.tbNazwa);
            this.Controls.Add(this.labelKarta);
            this.Controls.Add(this.tbKarta);
            this.Controls.Add(this.labelIP);
            this.Controls.Add(this.tbIP);
            this.Controls.Add(this.labelMaska);
            this.Controls.Add(this.tbMaska);
            this.Controls.Add(this.labelBrama);
            this.Controls.Add(this.tbBrama);
            this.Controls.Add(this.labelDNS1);
            this.Controls.Add(this.tbDNS1);
            this.Controls.Add(this.labelDNS2);
            this.Controls.Add(this.tbDNS2);
            this.Controls.Add(this.btnDodaj);
            this.Controls.Add(this.btnZapisz);
            this.Controls.Add(this.btnUsun);
            this.Controls.Add(this.cbDHCP);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "IP Konfig";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ListBox listAdresy;
        private System.Windows.Forms.Label labelNazwa;
        private System.Windows.Forms.TextBox tbNazwa;
        private System.Windows.Forms.Label labelKarta;
        private System.Windows.Forms.TextBox tbKarta;
        private System.Windows.Forms.Label labelIP;
        private System.Windows.Forms.TextBox tbIP;
        private System.Windows.Forms.Label labelMaska;
        private System.Windows.Forms.TextBox tbMaska;
        private System.Windows.Forms.Label labelBrama;
        private System.Windows.Forms.TextBox tbBrama;
        private System.Windows.Forms.Label labelDNS1;
        private System.Windows.Forms.TextBox tbDNS1;
        private System.Windows.Forms.Label labelDNS2;
        private System.Windows.Forms.TextBox tbDNS2;
        private System.Windows.Forms.Button btnDodaj;
        private System.Windows.Forms.Button btnZapisz;
        private System.Windows.Forms.Button btnUsun;
        private System.Windows.Forms.CheckBox cbDHCP;
    }
}
