using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using static palinka.Tests.Palinka;

namespace palinka.Tests
{
    public class SettingsTest
    {
        [Fact]
        public void ClosingKeepsTheSettingsForTheNextStartClampedToTheirRanges()
        {
            Form1 form = Start();
            Get<NumericUpDown>(form, "nudSteps").Value = 1234;
            Get<CheckBox>(form, "chkWire").Checked = true;
            Get<ComboBox>(form, "comboColor").SelectedItem = "Black";
            form.Close();
            XmlDocument saved = new XmlDocument();
            saved.Load(Config);
            saved.SelectSingleNode("/palinka/cubes").InnerText = "99999";
            saved.Save(Config);

            Form1 next = new Form1();

            Assert.Equal(1234, Get<NumericUpDown>(next, "nudSteps").Value);
            Assert.True(Get<CheckBox>(next, "chkWire").Checked);
            Assert.Equal(Color.Black, Get<Color>(next, "clearColor"));
            Assert.Equal(10000, Get<NumericUpDown>(next, "nudCubes").Value);
            File.Delete(Config);
        }

        [Fact]
        public void SaveStuffLeavesThePictureAndTheSettingsUnderOneName()
        {
            Form1 form = Start();
            foreach (string old in Directory.GetFiles(Dir, "palinka_*"))
            {
                File.Delete(old);
            }

            Get<Button>(form, "btnSaveStuff").PerformClick();

            string[] png = Directory.GetFiles(Dir, "palinka_*.png");
            Assert.Single(png);
            Assert.True(File.Exists(Path.ChangeExtension(png[0], ".xml")));
            using (Bitmap picture = new Bitmap(png[0]))
            {
                Assert.Equal(Color.Snow.ToArgb(), picture.GetPixel(0, 0).ToArgb());
            }
            foreach (string saved in Directory.GetFiles(Dir, "palinka_*"))
            {
                File.Delete(saved);
            }
        }

        [Fact]
        public void LoadConfigAppliesAnotherFileClampingTheColourToTheList()
        {
            Form1 other = Start();
            Get<NumericUpDown>(other, "nudSpherelines").Value = 20;
            Get<CheckBox>(other, "chkSpheres").Checked = false;
            string file = Path.GetTempFileName();
            Call(other, "saveConfig", file);
            XmlDocument saved = new XmlDocument();
            saved.Load(file);
            saved.SelectSingleNode("/palinka/backgroundcolor").InnerText = "99999";
            saved.Save(file);
            Form1 form = Start();

            Call(form, "loadConfig", file);

            Assert.Equal(20, Get<NumericUpDown>(form, "nudSpherelines").Value);
            Assert.False(Get<CheckBox>(form, "chkSpheres").Checked);
            ComboBox colours = Get<ComboBox>(form, "comboColor");
            Assert.Equal(colours.Items.Count - 1, colours.SelectedIndex);
            File.Delete(file);
        }

        [Fact]
        public void ARightClickOnThePictureShowsOrHidesThePanel()
        {
            Form1 form = Start();
            Panel panel = Get<Panel>(form, "panel1");
            PointAtThePicture(form);

            Xdotool("click 3");
            bool afterOne = panel.Visible;
            // A left click between keeps the two right clicks from making a double click.
            Xdotool("click 1 click 3");

            Assert.False(afterOne);
            Assert.True(panel.Visible);
        }
    }
}
