/*
 * Tests for the LED user control. They check that every combination of type and state sets a new
 * background image on its inner panel Leda, and that the isON and isOFF flags follow the state.
 * They also cover the toggle and set methods, clicks on the inner panel, and how ShowText changes
 * the control's height.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ADMIN.ADMIN.COMPONENTS;

namespace Tests
{
    public class LedTests
    {
        private static void KlikPanel(LED led)
        {
            // OnClick is protected on Control, so reflection calls it on the inner panel to
            // simulate a user click without mouse input.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(led.Leda, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void LedInAWindowShowsEachTypeAndState()
        {
            using(var form = new Form()) {
                var led = new LED();
                form.Controls.Add(led);
                form.Show();
                // Nested loops cover each type and state pair. The test requires a new image
                // object after every pair of assignments, even when both values equal the previous
                // ones.
                foreach(LED.LEDTypes typ in Enum.GetValues(typeof(LED.LEDTypes))) {
                    foreach(LED.LEDState stan in Enum.GetValues(typeof(LED.LEDState))) {
                        var przed = led.Leda.BackgroundImage;
                        led.RodzajLEDy = typ;
                        led.StanLedy = stan;
                        Assert.NotNull(led.Leda.BackgroundImage);
                        Assert.NotSame(przed, led.Leda.BackgroundImage);
                        Assert.Equal(stan == LED.LEDState.ON, led.isON);
                        Assert.Equal(stan == LED.LEDState.OFF, led.isOFF);
                    }
                }
            }
        }

        [Fact]
        public void ToggleAndSetMethodsChangeTheState()
        {
            // A new LED starts off, so the first toggle must turn it on.
            var led = new LED { RodzajLEDy = LED.LEDTypes.GREN };
            led.ToggleLED();
            Assert.True(led.isON);
            led.ToggleLED();
            Assert.True(led.isOFF);
            led.SetLEDON();
            Assert.True(led.isON);
            led.SetLEDOFF();
            Assert.True(led.isOFF);
            led.SetLEDbyBool(true);
            Assert.True(led.isON);
            led.SetLEDbyBool(false);
            Assert.True(led.isOFF);
        }

        [Fact]
        public void PanelClickTogglesOnlyWhenClickableAndRaisesClick()
        {
            var led = new LED { RodzajLEDy = LED.LEDTypes.RED };
            bool stanWClick = false;
            int klikniecia = 0;
            led.Click += (s, e) => { klikniecia++; stanWClick = led.isON; };

            // This click comes while Clickable is false: the state stays off, but Click is still
            // raised, which brings the count to 2 at the end.
            KlikPanel(led);
            Assert.True(led.isOFF);
            led.Clickable = true;
            KlikPanel(led);
            Assert.True(led.isON);
            // True here means the state is toggled before the Click handlers run.
            Assert.True(stanWClick);
            Assert.Equal(2, klikniecia);
        }

        [Fact]
        public void ShowTextChangesHeightAndTextIsTheCaption()
        {
            using(var form = new Form()) {
                var led = new LED();
                form.Controls.Add(led);
                form.Show();
                led.ShowText = false;
                // Expected heights: 33 without the caption, 44 with it.
                Assert.Equal(33, led.Height);
                Assert.False(led.ShowText);
                led.ShowText = true;
                Assert.Equal(44, led.Height);
                led.Text = "Zasilanie";
                // Text is forwarded to label1 and read back from it.
                Assert.Equal("Zasilanie", led.label1.Text);
                Assert.Equal("Zasilanie", led.Text);
            }
        }
    }
}
