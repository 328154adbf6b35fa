using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Every test drives forms on its own thread, and all of them share the folder beside the exe.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace palinka.Tests
{
    /// <summary>
    /// Drives Form1 as the program joins it, reading its parts by name.
    /// </summary>
    static class Palinka
    {
        // Form1 keeps palinka.xml beside the exe that runs it, here palinka.Tests.exe.
        public static readonly string Dir = Path.GetDirectoryName(Application.ExecutablePath);
        public static readonly string Config = Path.Combine(Dir, "palinka.xml");

        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// Closes what an earlier test left open, then removes the palinka.xml that closing wrote.
        /// </summary>
        public static void CloseAll()
        {
            foreach (Form f in Application.OpenForms.OfType<Form>().ToList())
            {
                f.Close();
            }
            File.Delete(Config);
        }

        /// <summary>
        /// A new Form1, made ready and shown as Form1.Main does it, with no palinka.xml beside it.
        /// </summary>
        public static Form1 Start()
        {
            CloseAll();
            Form1 form = new Form1();
            form.InitializeParams();
            form.CameraPositioning();
            form.InitializeDevice();
            Call(form, "klear");
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Get<T>(object o, string name)
        {
            Type t = o.GetType();
            while (t.GetField(name, Any) == null)
            {
                t = t.BaseType;
            }
            return (T)t.GetField(name, Any).GetValue(o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, Any).Invoke(o, args);
        }

        /// <summary>
        /// What the device was last given through SetData, SetStreamSource and Indices.
        /// </summary>
        public static T[] Handed<T>(Form1 form, string buffer)
        {
            object device = Get<object>(form, "device");
            object b = buffer == "vertices" ? Get<object>(device, "streamSource") : Get<object>(device, "Indices");
            return (T[])Get<Array>(b, "data");
        }

        /// <summary>
        /// Clicks "go / stop" and returns when the run is over; a message box that opens meanwhile is
        /// closed and counted, so that no test waits for a click.
        /// </summary>
        public static int Go(Form1 form)
        {
            int boxes = 0;
            Timer guard = new Timer();
            guard.Interval = 200;
            guard.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.OfType<Form>().ToList())
                {
                    if (!(f is Form1))
                    {
                        boxes++;
                        f.Close();
                    }
                }
            };
            guard.Start();
            Get<Button>(form, "button1").PerformClick();
            guard.Stop();
            return boxes;
        }

        /// <summary>
        /// Puts the pointer on the picture, just right of the panel, where the keys and clicks go.
        /// </summary>
        public static void PointAtThePicture(Form1 form)
        {
            Point picture = form.PointToScreen(new Point(Get<Panel>(form, "panel1").Width + 20, 20));
            Xdotool("mousemove " + picture.X + " " + picture.Y);
        }

        /// <summary>
        /// Moves, clicks or types in the window under the pointer as a user does, then lets the
        /// program take in what it did.
        /// </summary>
        public static void Xdotool(string args)
        {
            Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }).WaitForExit();
            for (int i = 0; i < 10; i++)
            {
                System.Threading.Thread.Sleep(20);
                Application.DoEvents();
            }
        }
    }
}
