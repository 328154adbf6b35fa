using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Xunit;
using static palinka.Tests.Palinka;

namespace palinka.Tests
{
    public class StartTest
    {
        [Fact]
        public void MainOpensTheDefaultSettingsOnASnowPicture()
        {
            CloseAll();
            string title = null;
            string png = Path.GetTempFileName();
            Form1 form = null;
            Timer look = new Timer();
            look.Tick += delegate
            {
                look.Stop();
                form = (Form1)Application.OpenForms[0];
                title = form.Text;
                SurfaceLoader.Save(png, ImageFileFormat.Png, Get<Microsoft.DirectX.Direct3D.Device>(form, "device").GetRenderTarget(0));
                form.Close();
            };
            look.Start();
            typeof(Form1).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

            Assert.Equal("jaltenex - palinka 12 x86", title);
            Assert.Equal(500, Get<NumericUpDown>(form, "nudCubes").Value);
            Assert.True(Get<CheckBox>(form, "chkSpheres").Checked);
            Assert.Equal("Snow", Get<ComboBox>(form, "comboColor").SelectedItem);
            using (Bitmap picture = new Bitmap(png))
            {
                Assert.Equal(Color.Snow.ToArgb(), picture.GetPixel(picture.Width / 2, picture.Height / 2).ToArgb());
            }
            File.Delete(png);
            File.Delete(Config);
        }
    }
}
