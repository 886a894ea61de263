/*
 * A 31-pixel-wide Windows Forms indicator that shows one of two resource bitmaps on its Leda
 * panel, chosen by colour type and on/off state, with an optional caption above it. Every setter
 * or method that changes the type or state calls ustawStanLedy, which picks the bitmap pair for
 * the colour and lets wypelnijLede choose the one that matches the state. Clicks on the panel are
 * raised again as the control's own Click event, and when Clickable is set they also toggle the
 * state.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using ADMIN.Properties;

namespace ADMIN.ADMIN.COMPONENTS
{
    public partial class LED : UserControl
    {
        public enum LEDState
        {
            OFF,
            ON,
        }
        public enum LEDTypes
        {
            /// <summary>
            /// Shows the same unavailable bitmap whether on or off.
            /// </summary>
            NO_ACTIVE,
            RED,
            GREN,
            BLUE,
            YELLOW,
            GRAY
        }
        public LED()
        {
            InitializeComponent();
            this.Leda.Click += new System.EventHandler(this.MyControl_Click);
        }
        
        /// <summary>
        /// These are public fields, so writing them directly skips ustawStanLedy, and the old
        /// bitmap stays until a property or method updates it.
        /// </summary>
        public LEDState _stanLEDy = LEDState.OFF;
        /// <summary>
        /// Defaults to NO_ACTIVE, the enum's first value, which matches the unavailable bitmap the
        /// designer sets at start.
        /// </summary>
        public LEDTypes _rodzajLEDy;
        public bool _clickable = false;

        public LEDTypes RodzajLEDy
        {
            get { return _rodzajLEDy; }
            set
            {
                _rodzajLEDy = value;
                ustawStanLedy();
            }
        }
        public LEDState StanLedy
        {
            get { return _stanLEDy; }
            set
            {
                _stanLEDy = value;
                ustawStanLedy();
            }

        }
        public bool isON
        {
            get { return _stanLEDy == LEDState.ON; }
        }
        public bool isOFF
        {
            get { return _stanLEDy == LEDState.OFF; }
        }
        public bool Clickable
        {
            get { return _clickable; }
            set { _clickable = value; }
        }
   
        /// <summary>
        /// The two heights are the designer's MaximumSize and MinimumSize heights. The panel is
        /// docked to the bottom, so it stays visible at either height.
        /// </summary>
        public bool ShowText
        {
            get { return label1.Visible; }
            set
            {
                if (value)
                {
                    this.Height = this.MaximumSize.Height;
                    label1.Visible = true;
                }
                else
                {
                    this.Height = this.MinimumSize.Height;
                    label1.Visible = false;

                }
            }

        }

        /// <summary>
        /// Always updates the image, unlike SetLEDON and SetLEDOFF, which do nothing when the state
        /// already matches.
        /// </summary>
        public void ToggleLED()
        {
            if (_stanLEDy == LEDState.OFF)
            {
                _stanLEDy = LEDState.ON;
            }
            else
            {
                _stanLEDy = LEDState.OFF;
            }
            ustawStanLedy();
        }
        public void SetLEDON()
        {
            if (_stanLEDy != LEDState.ON)
            {
                _stanLEDy = LEDState.ON;
                ustawStanLedy();
            }
        }
        public void SetLEDOFF()
        {
            if (_stanLEDy != LEDState.OFF)
            {
                _stanLEDy = LEDState.OFF;
                ustawStanLedy();
            }
        }
        public void SetLEDbyBool(bool isOn)
        {
            if (isOn)
            {
                SetLEDON();

            }
            else
            {
                SetLEDOFF();
            }
        }
        /// <summary>
        /// Public, so a caller can force an update after writing the fields directly. A type
        /// outside the listed cases leaves the image unchanged.
        /// </summary>
        public void ustawStanLedy()
        {
            switch (_rodzajLEDy)
            {
                case LEDTypes.NO_ACTIVE:
                    {
                        wypelnijLede(Resources.B_LED_not_avail, Resources.B_LED_not_avail);
                        break;
                    }
                case LEDTypes.RED:
                    {
                        wypelnijLede(Resources.R_LED_OFF, Resources.R_LED_ON);
                        break;
                    }
                case LEDTypes.BLUE:
                    {
                        wypelnijLede(Resources.B_LED_OFF, Resources.B_LED_ON);
                        break;
                    }
                case LEDTypes.GREN:
                    {
                        wypelnijLede(Resources.G_LED_OFF, Resources.G_LED_ON);
                        break;
                    }
                case LEDTypes.YELLOW:
                    {
                        wypelnijLede(Resources.Y_LED_OFF, Resources.Y_LED_ON);
                        break;
                    }
                case LEDTypes.GRAY:
                    {
                        wypelnijLede(Resources.GRAY_LED_OFF, Resources.GRAY_LED_ON);
                        break;
                    }

            }
        }
        /// <summary>
        /// bitmapOFF is shown when the state is OFF, and bitmapON for any other state.
        /// </summary>
        private void wypelnijLede(Bitmap bitmapOFF, Bitmap bitmapON)
        {
            if (_stanLEDy == LEDState.OFF)
            {
                Leda.BackgroundImage = bitmapOFF;
            }
            else
            {
                Leda.BackgroundImage = bitmapON;
            }
        }
        private void LED_Load(object sender, EventArgs e)
        {
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// The designer registers this handler before the constructor adds MyControl_Click, so the
        /// toggle runs first and Click subscribers already see the new state.
        /// </summary>
        private void panel1_Click(object sender, EventArgs e)
        {

            if (_clickable)
            {
                ToggleLED();
            }

        }
       
        /// <summary>
        /// Sets the label text.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        public override string Text
        {
            // The caption lives in label1, so Text reads and writes the label instead of the
            // UserControl's own text.
            get
            {
                return this.label1.Text;
            }
            set
            {
                this.label1.Text = value;
            }
        }

        private void panel1_ForeColorChanged(object sender, EventArgs e)
        {
            // Runs when the Leda panel's ForeColor changes. The panel inherits a change made on
            // the control unless it has a ForeColor of its own.
            label1.ForeColor = this.ForeColor;
        }

        /// <summary>
        /// Raises the control's own Click, so handlers attached to LED fire when the inner panel is
        /// clicked.
        /// </summary>
        public void MyControl_Click(Object obj, EventArgs ea)
        {
            this.OnClick(ea);
        }
    }
}
