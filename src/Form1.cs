/*
 * Renders many translucent cubes or spheres with managed Direct3D in a Windows Forms window,
 * steered by a settings panel and by DirectInput keyboard and mouse polling. Main creates the
 * device, sets up camera, lights and blend states, clears, and starts the form; the constructor
 * restores panel values from palinka.xml beside the executable. The go/stop button runs one of two
 * blocking loops on the UI thread: drawPalinka animates a fixed set of shapes, and drawPalinka2
 * grows a mesh by appending sphere parts as the user moves. Both loops share the device, the vb
 * and ib buffers and the stop and doingdrawing flags, and call Application.DoEvents each step so
 * clicks and closing can set stop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;
using System.Collections;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.IO;



namespace palinka
{
    public class Form1 : System.Windows.Forms.Form
    {


        /// <summary>
        /// Full path of palinka.xml in the executable's folder. The constructor sets it and reads
        /// the file if it exists, and OnFormClosing writes back to it.
        /// </summary>
        private string palinkacfg = "";
        /// <summary>
        /// Set on the first frame of a run and cleared in each loop's finally block. button1_Click
        /// checks it, so a click during a run (dispatched through Application.DoEvents) stops the
        /// run instead of starting a nested one.
        /// </summary>
        private bool doingdrawing = false;
        /// <summary>
        /// Direct3D device, created once by InitializeParams and bound to this form. Every drawing
        /// method and CameraPositioning dereference it, so it must exist before they run.
        /// </summary>
        private Microsoft.DirectX.Direct3D.Device device;
        /// <summary>
        /// DirectInput keyboard and mouse. InitializeKeyboard and InitializeKMouse dispose and
        /// recreate them at the start of each run, and the loops poll each one once per step.
        /// </summary>
        private Microsoft.DirectX.DirectInput.Device keyboard;
        private Microsoft.DirectX.DirectInput.Device kmouse;

        /// <summary>
        /// CPU copy of every vertex for drawPalinka, laid out shape after shape with a fixed
        /// stride. This layout lets rotated corners be copied back in place and re-sent to vb.
        /// </summary>
        private CustomVertex.PositionNormalColored[] vertices;
        /// <summary>
        /// GPU vertex buffer. A buffer's size is fixed at creation, so the declaration methods and
        /// drawPalinka2 replace it whenever the vertex count changes.
        /// </summary>
        private VertexBuffer vb;
        /// <summary>
        /// Index array for drawPalinka. Its values are absolute vertex positions, already offset by
        /// each shape's start in vertices.
        /// </summary>
        private int[] indices;
        private IndexBuffer ib;
        /// <summary>
        /// Cooperative cancel flag. The Space key, button1_Click, btnStop_Click and form closing
        /// set it, and the loops' for condition tests it, so a run ends after the current step.
        /// </summary>
        private bool stop;
        private int numCubes;
        private cube[] cubes;
        /// <summary>
        /// Shared random generator, passed to the cube and sphere constructors and used for cube
        /// centres.
        /// </summary>
        private Random rrr;
        /// <summary>
        /// KnownColor names in enum order, used to fill comboColor. loadConfig clamps a saved combo
        /// index to this array's length.
        /// </summary>
        private String[] colorNames;
        /// <summary>
        /// Colour used by klear. It is set from the combo's selected name in the constructor, and
        /// again at the start of a run when chkClearBefore is checked.
        /// </summary>
        private Color clearColor;

        /// <summary>
        /// Sphere count, taken from the same nudCubes control that sets the cube count.
        /// </summary>
        private int numSpheres;
        private sphere[] spheres;
        /// <summary>
        /// Used by drawPalinka2. Entries 0 to numSpheres-1 are the base shapes, and each added part
        /// is appended after them, so the last entry is the base for the next partial.
        /// </summary>
        private List<sphere> sphereList;
        private List<cube> cubeList;
        /// <summary>
        /// Growing vertex and index stores for drawPalinka2. Each index is absolute within
        /// verticesList, so a new part's indices are offset by verticesList.Count as it stood
        /// before that part's corners were appended.
        /// </summary>
        private ArrayList verticesList;
        private ArrayList indicesList;






        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds every setting control. saveConfig and loadConfig walk only its direct Controls, so
        /// a setting placed anywhere else is neither saved nor loaded.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown nudZ;
        private System.Windows.Forms.NumericUpDown nudY;
        private System.Windows.Forms.NumericUpDown nudX;
        private System.Windows.Forms.CheckBox chkClear;
        private System.Windows.Forms.CheckBox chkWire;
        private System.Windows.Forms.CheckBox chkLight;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown nudCubes;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown nudSteps;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown nudInterval;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown nudBounces;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown nudMaxalpha;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown nudCameraz;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown nudEdge;
        private System.Windows.Forms.Button btnSaveStuff;
        private System.Windows.Forms.CheckBox chkDecrease;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown nudBounceDepth;
        private System.Windows.Forms.CheckBox chkClearBefore;
        private System.Windows.Forms.ComboBox comboColor;
        /// <summary>
        /// Shows the index of the sphere currently being built by sphereDeclaration and
        /// sphereListDeclaration.
        /// </summary>
        private System.Windows.Forms.Label progress;
        private System.Windows.Forms.CheckBox chkSpheres;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown nudSpherelines;
        private System.Windows.Forms.CheckBox chkMulti;
        private System.Windows.Forms.CheckBox chkCull;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.NumericUpDown nudMinAlpha;
        private System.Windows.Forms.CheckBox chkRotateCubes;
        private System.Windows.Forms.CheckBox chkLight1;
        private System.Windows.Forms.CheckBox chkLight0;
        private System.Windows.Forms.CheckBox chkUseZ;
        private System.Windows.Forms.CheckBox chkGrowShrink;
        private System.Windows.Forms.NumericUpDown nudBulgeTimes;
        /// <summary>
        /// Small label that turns violet while a run is active; each loop's finally block resets it
        /// to the default colour.
        /// </summary>
        private System.Windows.Forms.Label indicator;
        private System.Windows.Forms.Button btnLoadXML;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox chkBoxInteractive;
        private System.Windows.Forms.CheckBox chkBoxWholeSpheres;
        private System.Windows.Forms.Label focusTarget;
        private System.Windows.Forms.CheckBox chkStartWholeSphere;
        private System.Windows.Forms.CheckBox chkUseOdd;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.NumericUpDown nudSpacing;
        private System.Windows.Forms.CheckBox chkLight2;
        private System.Windows.Forms.CheckBox chkLight3;
        private System.Windows.Forms.NumericUpDown nudCycle;
        private System.Windows.Forms.CheckBox chkCycle;
        private System.Windows.Forms.CheckBox chkStopRotating;
        private System.Windows.Forms.Button btnChrest;
        private System.Windows.Forms.Button button2;






        /// <summary>
        /// Builds the controls, fills the colour list, then lets a saved config override the
        /// defaults. The Direct3D device is not created here (Main does that after construction),
        /// so nothing in the constructor may touch device.
        /// </summary>
        public Form1()
        {


            // Must run first, because every later step reads or writes controls it creates.
            InitializeComponent();


            colorNames = Enum.GetNames(typeof(KnownColor));
            comboColor.Items.AddRange(colorNames);
            // Picks Snow as the default background. If the name were absent, ddd would stay 0 and
            // the first colour would be selected.
            int ddd = 0;
            for (int i = 0; i < colorNames.Length; i++)
            {
                if (colorNames[i] == "Snow")
                {
                    ddd = i;
                }
            }
            comboColor.SelectedIndex = ddd;

            palinkacfg = Path.GetDirectoryName(Application.ExecutablePath) + "\\palinka.xml";
            // Runs after the combo default is set, so a saved backgroundcolor index replaces Snow.
            if (File.Exists(palinkacfg))
            {
                loadConfig(palinkacfg);
            }
            ColorConverter cc = new ColorConverter();
            // Converts the selected name back to a Color. Because this reads the combo after
            // loadConfig, the first clear uses the saved colour.
            clearColor = (Color)cc.ConvertFromString(comboColor.SelectedItem.ToString());
            rrr = new Random();
            numCubes = 0;
            doingdrawing = false;
        }


        /// <summary>
        /// Setting stop lets a running loop leave on its next check once DoEvents returns. The
        /// config is written on every close, which creates palinka.xml if it did not exist.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            stop = true;
            saveConfig(palinkacfg);
        }

        /// <summary>
        /// Clears the colour and depth buffers to clearColor, with depth 1.0 and stencil 0. A
        /// failure is reported in a message box and not rethrown, so callers carry on.
        /// </summary>
        private void klear()
        {
            try
            {
                device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, clearColor, 1.0f, 0);
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show("in klear: " + exc.Message);
            }
        }

        /// <summary>
        /// Interactive mode. It builds the base spheres, then on each step polls input; whenever
        /// the view offsets change, it appends a new sphere part to verticesList and indicesList,
        /// rebuilds vb and ib, and draws. Pan, camera distance and turns accumulate across steps,
        /// while view offsets are reset every step so only the current input shapes the new part.
        /// It runs on the UI thread until the steps are done or stop is set, and any exception ends
        /// the run with a message.
        /// </summary>
        public void drawPalinka2()
        {
            try
            {
                // Tick stamps for the two 500 ms toggle guards. Because they start at the current
                // time, neither toggle can fire in the first half second.
                long lastPanelToggle = System.DateTime.Now.Ticks;
                long lastRotationToggle = lastPanelToggle;
                

                indicator.BackColor = Color.Violet;
                stop = false;
                // Order matters: input devices first, then camera and lights, then blend and
                // vertex-format states, all on the device Main created.
                InitializeKeyboard();
                InitializeKMouse();
                CameraPositioning();
                InitializeDevice();
                // Re-reads the colour name so a combo change made since startup takes effect, then
                // clears once before the loop.
                if (chkClearBefore.Checked)
                {
                    ColorConverter cc = new ColorConverter();
                    clearColor = (Color)cc.ConvertFromString(comboColor.SelectedItem.ToString());
                    klear();
                }
                // Starting camera z from nudCameraz (default -10). From here on, keys and the
                // wheel change only this local copy, not the control.
                float cameraz = (float)nudCameraz.Value;
                float viewx = 0.0f;
                float viewy = 0.0f;
                float viewz = 0.0f;
                float partturnx = 0.0f;
                float partturny = 0.0f;
                float partturnz = 0.0f;
                float turnx = 0.0f;
                float turny = 0.0f;
                float turnz = 0.0f;
                float panx = 0.0f;
                float pany = 0.0f;
                // Step size shared by keys and mouse; for example, one mouse unit of left drag
                // shifts a view offset by 0.031.
                float viewxycoeff = 0.031f;
                float srotz = 0.0f;
                float sroty = 0.0f;
                float srotx = 0.0f;
                // Set when this step's input changed a view offset. Only then is a new part built
                // and the buffers rebuilt.
                bool redomesh = false;
                int steps = (int)nudSteps.Value;
                // Creates the base spheres and uploads them. verticesList and indicesList start
                // out holding all of them, and later parts are appended after.
                sphereListDeclaration(chkStartWholeSphere.Checked);
                SphereListVertexDeclaration();
                int numberofthings = numSpheres;
                sphere spp;
                // Counts the parts added since thingnumber last changed. A value of 0 makes the
                // next change start fresh from the base shape.
                int numberofpartialsadded = 0;
                int thingnumber = 0;
                for (int iii = 0; iii < steps && !stop; iii++)
                {
                    // Automatic angle for this step, with the box value in tenths of a degree per
                    // step. A value of 12 gives 12·2π/3600 ≈ 0.0209 rad per step, so step 100
                    // reaches about 2.09 rad (120°). The angle is recomputed from iii each step
                    // rather than accumulated.
                    srotz = (float)((float)nudZ.Value * 2.0 * Math.PI / 3600.0) * iii;
                    sroty = (float)((float)nudY.Value * 2.0 * Math.PI / 3600.0) * iii;
                    srotx = (float)((float)nudX.Value * 2.0 * Math.PI / 3600.0) * iii;
                    // Cleared every step so that a new part is offset only by input read during
                    // this step.
                    viewx = 0.0f;
                    viewy = 0.0f;
                    viewz = 0.0f;
                    partturnx = 0.0f;
                    partturny = 0.0f;
                    partturnz = 0.0f;
                    redomesh = false;
                    KeyboardState keys = keyboard.GetCurrentKeyboardState();
                    MouseState mouse = kmouse.CurrentMouseState;
                    byte[] mouseButton = mouse.GetMouseButtons();

                    
                    // Cycling mode moves to the next base shape every nudCycle steps. Because 0 %
                    // n is 0, the very first step already advances, so with 5 shapes the run
                    // starts at index 1. nudCycle's minimum of 1 keeps the modulo defined.
                    if (chkCycle.Checked)
                    {
                        if (iii % (int)nudCycle.Value == 0)
                        {
                            thingnumber = (thingnumber + 1) % numberofthings;
                            numberofpartialsadded = 0;
                        }
                    }
                    else
                    {
                        // F5 and F6 have no debounce, so holding one advances one shape per step.
                        if (keys[Key.F5])
                        {
                            thingnumber = (thingnumber + 1) % numberofthings;
                            numberofpartialsadded = 0;
                        }
                        if (keys[Key.F6])
                        {
                            // MathMod wraps below zero: from shape 0 with 5 shapes, MathMod(-1, 5)
                            // gives 4.
                            thingnumber = MathMod(thingnumber - 1, numberofthings);
                            numberofpartialsadded = 0;
                        }

                    }



                    // Pan and camera-distance keys. Each adds ±0.031 per step while held, and
                    // these values persist across steps.
                    if (keys[Key.Z])
                    {
                        panx -= viewxycoeff;
                    }
                    if (keys[Key.X])
                    {
                        panx -= -viewxycoeff;
                    }
                    if (keys[Key.D])
                    {
                        pany -= -viewxycoeff;
                    }
                    if (keys[Key.C])
                    {
                        pany -= viewxycoeff;
                    }
                    if (keys[Key.F])
                    {
                        cameraz -= -viewxycoeff;
                    }
                    if (keys[Key.V])
                    {
                        cameraz -= viewxycoeff;
                    }
                    // These keys set, rather than add, a view offset of ±0.31 for this step and
                    // request a new part. A later key in the chain overrides an earlier one on the
                    // same axis.
                    if (keys[Key.Period])
                    {
                        viewx = viewxycoeff * 10;
                        redomesh = true;
                    }
                    if (keys[Key.Comma])
                    {
                        viewx = -viewxycoeff * 10;
                        redomesh = true;
                    }
                    if (keys[Key.SemiColon])
                    {
                        viewy = viewxycoeff * 10;
                        redomesh = true;
                    }
                    if (keys[Key.Slash])
                    {
                        viewy = -viewxycoeff * 10;
                        redomesh = true;
                    }
                    if (keys[Key.Subtract])
                    {
                        viewz = viewxycoeff * 10;
                        redomesh = true;
                    }
                    if (keys[Key.Add])
                    {
                        viewz = -viewxycoeff * 10;
                        redomesh = true;
                    }

                    // The third mouse button (index 2) or the grave key toggles the settings
                    // panel.
                    if ((keys[Key.Grave] || mouseButton[2] != 0) )
                    {
                        // Without this 500 ms guard, holding the key or button would flip the
                        // panel on every frame.
                        if (DateTime.Now.Ticks - lastPanelToggle > 500 * TimeSpan.TicksPerMillisecond)
                        {
                            panel1.Visible = !panel1.Visible;
                            lastPanelToggle = DateTime.Now.Ticks;
                        }

                    }
                    // W flips chkStopRotating under its own 500 ms guard, independent of the panel
                    // toggle.
                    if (keys[Key.W])
                    {
                        if (DateTime.Now.Ticks - lastRotationToggle > 500 * TimeSpan.TicksPerMillisecond)
                        {
                            chkStopRotating.Checked = !chkStopRotating.Checked;
                            lastRotationToggle = DateTime.Now.Ticks;
                        }

                    }

                    // Space only sets stop. The current step still finishes and draws before the
                    // for condition ends the loop.
                    if (keys[Key.Space])
                    {
                        stop = true;
                    }

                    if (keys[Key.A])
                    {
                        if (mouse.X != 0 || mouse.Y != 0)
                        {
                            // Panning grows with camera distance: at cameraz = -10 each mouse unit
                            // moves 0.031 * 1.1 = 0.0341.
                            panx -= viewxycoeff * mouse.X * (1 + Math.Abs(cameraz) / 100);
                            pany += viewxycoeff * mouse.Y * (1 + Math.Abs(cameraz) / 100);
                        }
                    }

                    // Left drag adds mouse movement to the view offsets. With Q held, vertical
                    // movement drives z instead of y; without it, the wheel adds 0.031 to z per
                    // 120-unit notch.
                    if (mouseButton[0] != 0)
                    {
                        if (mouse.X != 0 || mouse.Y != 0 || mouse.Z != 0)
                        {
                            viewx += viewxycoeff * mouse.X;
                            if (keys[Key.Q])
                            {
                                viewz -= viewxycoeff * mouse.Y;
                            }
                            else
                            {
                                viewy -= viewxycoeff * mouse.Y;
                                viewz += viewxycoeff * mouse.Z / 120.0f;
                            }
                            redomesh = true;
                        }
                    }
                    // The wheel without the left button moves the camera: one 120-unit notch
                    // changes cameraz by 0.5.
                    if (mouseButton[0] == 0 && mouse.Z != 0)
                    {
                        cameraz += mouse.Z / 240.0f;
                    }
                    // Right drag adds to turnx, turny and turnz. These are never reset, so they
                    // rotate both the world and every later part.
                    if (mouseButton[1] != 0)
                    {
                        if (mouse.X != 0 || mouse.Y != 0 || mouse.Z != 0)
                        {
                            turnx += viewxycoeff * mouse.Y;
                            turny += viewxycoeff * mouse.X;
                            turnz += viewxycoeff * mouse.Z / 120.0f;
                        }
                    }

                    // Numpad keys adjust the same persistent turns by 0.031 per step held.
                    if (keys[Key.NumPad8])
                    {
                        turnx += -viewxycoeff;
                    }
                    if (keys[Key.NumPad2])
                    {
                        turnx += viewxycoeff;
                    }
                    if (keys[Key.NumPad4])
                    {
                        turny += -viewxycoeff;
                    }
                    if (keys[Key.NumPad6])
                    {
                        turny += viewxycoeff;
                    }
                    if (keys[Key.NumPad7])
                    {
                        turnz += -viewxycoeff;
                    }
                    if (keys[Key.NumPad9])
                    {
                        turnz += viewxycoeff;
                    }

                    if (redomesh)
                    {
                        // Odd mode first adds a part built from the current base shape and stores
                        // it. It then builds a second part from that stored one, passing
                        // chkUseOdd.Checked (always true in this branch) as the whole flag. Both
                        // parts are uploaded without stitching, and the second is not added to
                        // sphereList.
                        if (chkUseOdd.Checked)
                        {
                            spp = sphereList[thingnumber].TranslateAndCreate(viewx, viewy, viewz, turnx + srotx, turny + sroty, turnz + srotz, chkBoxWholeSpheres.Checked);
                            spp.Rotate(partturnx, partturny, partturnz);
                            spp.CalculateNormals();
                            sphereList.Add(spp);
                            for (int jjj = 0; jjj < spp.index.Length; jjj++)
                            {
                                // Indices are shifted by the vertex count before this part's
                                // corners are added; appending the corners first would misplace
                                // every index.
                                indicesList.Add(spp.index[jjj] + verticesList.Count);
                            }
                            for (int jjj = 0; jjj < spp.corner.Length; jjj++)
                            {
                                verticesList.Add(spp.corner[jjj]);
                            }

                            spp = sphereList[sphereList.Count - 1].TranslateAndCreate(viewx, viewy, viewz, turnx + srotx, turny + sroty, turnz + srotz, chkUseOdd.Checked);
                            spp.Rotate(partturnx, partturny, partturnz);
                            spp.CalculateNormals();
                            for (int jjj = 0; jjj < spp.index.Length; jjj++)
                            {
                                indicesList.Add(spp.index[jjj] + verticesList.Count);
                            }
                            for (int jjj = 0; jjj < spp.corner.Length; jjj++)
                            {
                                verticesList.Add(spp.corner[jjj]);
                            }
                        }
                        else
                        {
                            // The first change after choosing a shape adds two parts. The first is
                            // uploaded here; the second is uploaded below and stitched to it, and
                            // stays in sphereList as the base for the next partial.
                            if (numberofpartialsadded == 0)
                            {
                                spp = sphereList[thingnumber].TranslateAndCreate(viewx, viewy, viewz, turnx + srotx, turny + sroty, turnz + srotz, chkBoxWholeSpheres.Checked);
                                spp.Rotate(partturnx, partturny, partturnz);
                                spp.CalculateNormals();
                                sphereList.Add(spp);
                                for (int jjj = 0; jjj < spp.index.Length; jjj++)
                                {
                                    indicesList.Add(spp.index[jjj] + verticesList.Count);
                                }
                                for (int jjj = 0; jjj < spp.corner.Length; jjj++)
                                {
                                    verticesList.Add(spp.corner[jjj]);
                                }

                                // A second part from the same base. It is stored in sphereList,
                                // and its data is appended by the shared code below.
                                spp = sphereList[thingnumber].TranslateAndCreate(viewx, viewy, viewz, turnx + srotx, turny + sroty, turnz + srotz, chkBoxWholeSpheres.Checked);
                                spp.Rotate(partturnx, partturny, partturnz);
                                spp.CalculateNormals();
                                sphereList.Add(spp);
                                numberofpartialsadded++;
                            }
                            else
                            {
                                //partial
                                spp = sphereList[sphereList.Count - 1].TranslateAndCreate(viewx, viewy, viewz, turnx + srotx, turny + sroty, turnz + srotz, chkBoxWholeSpheres.Checked);
                                // Turns the new part about the axis perpendicular to z and to the
                                // view offset. The amount equals the dot product with unit z,
                                // which is viewz, so when viewz is 0 the amount is 0.
                                spp.Rotate(Vector3.Cross(new Vector3(0, 0, 1), new Vector3(viewx, viewy, viewz)), Vector3.Dot(new Vector3(0, 0, 1), new Vector3(viewx, viewy, viewz)));
                                spp.Rotate(partturnx, partturny, partturnz);
                                spp.CalculateNormals();
                                sphereList.Add(spp);
                                numberofpartialsadded++;
                                // Removes a block of L·3 indices (L = longitude lines) lying just
                                // before the last L·6. Calling RemoveAt at the same end-relative
                                // position walks downward as the list shrinks: with L = 9 and 200
                                // indices, it removes entries 145 down to 119. The guard keeps the
                                // position non-negative.
                                if (indicesList.Count > spp.getNumLinesOfLongitude() * 2 * 3)
                                {
                                    for (int dtre = 0; dtre < spp.getNumLinesOfLongitude() * 3; dtre++)
                                    {
                                        indicesList.RemoveAt(indicesList.Count - 1 - spp.getNumLinesOfLongitude() * 2 * 3);
                                    }
                                }
                            }
                            for (int jjj = 0; jjj < spp.index.Length; jjj++)
                            {
                                indicesList.Add(spp.index[jjj] + verticesList.Count);
                            }
                            for (int jjj = 0; jjj < spp.corner.Length; jjj++)
                            {
                                verticesList.Add(spp.corner[jjj]);
                            }

                            // Adds 2L triangles joining two rings at the end of verticesList: one
                            // runs from Count-2 down to Count-L-1, the other from Count-L-3 down
                            // to Count-2L-2, and vertices Count-1 and Count-L-2 are not used. With
                            // L = 9 and Count = 100, this first loop gives (98,97,88) through
                            // (91,90,81), and (90,98,80) then closes the ring.
                            for (int www = 0; www < spp.getNumLinesOfLongitude() - 1; www++)
                            {
                                indicesList.Add(verticesList.Count - 2 - www);
                                indicesList.Add(verticesList.Count - 3 - www);
                                indicesList.Add(verticesList.Count - spp.getNumLinesOfLongitude() - 3 - www);
                            }
                            indicesList.Add(verticesList.Count - 1 - spp.getNumLinesOfLongitude());
                            indicesList.Add(verticesList.Count - 2);
                            indicesList.Add(verticesList.Count - 2 * spp.getNumLinesOfLongitude() - 2);
                            // Second half of the band. With the same numbers it gives (97,87,88)
                            // through (90,80,81), closed by (98,88,80).
                            for (int www = 0; www < spp.getNumLinesOfLongitude() - 1; www++)
                            {
                                indicesList.Add(verticesList.Count - 3 - www);
                                indicesList.Add(verticesList.Count - spp.getNumLinesOfLongitude() - 4 - www);
                                indicesList.Add(verticesList.Count - spp.getNumLinesOfLongitude() - 3 - www);
                            }
                            indicesList.Add(verticesList.Count - 2);
                            indicesList.Add(verticesList.Count - spp.getNumLinesOfLongitude() - 3);
                            indicesList.Add(verticesList.Count - 2 * spp.getNumLinesOfLongitude() - 2);



                        }


                        // The vertex and index counts have grown, so both buffers are released,
                        // recreated at the new size and refilled from the whole lists; the cost
                        // therefore grows with the total mesh.
                        vb.Dispose();
                        ib.Dispose();
                        vb = new VertexBuffer(typeof(CustomVertex.PositionNormalColored), verticesList.Count, device, Usage.Dynamic | Usage.WriteOnly, CustomVertex.PositionNormalColored.Format, Pool.Default);
                        ib = new IndexBuffer(typeof(int), indicesList.Count, device, Usage.WriteOnly, Pool.Default);

                        vb.SetData(verticesList.ToArray(typeof(CustomVertex.PositionNormalColored)), 0, LockFlags.None);
                        ib.SetData(indicesList.ToArray(typeof(int)), 0, LockFlags.None);

                    }

                    doingdrawing = true;
                    // Render states are re-applied every step from the check boxes, so changing
                    // one mid-run takes effect on the next frame.
                    device.RenderState.Lighting = chkLight.Checked;
                    device.Lights[0].Enabled = chkLight0.Checked;
                    device.Lights[1].Enabled = chkLight1.Checked;
                    device.Lights[2].Enabled = chkLight2.Checked;
                    device.Lights[3].Enabled = chkLight3.Checked;
                    if (chkCull.Checked)
                    {
                        device.RenderState.CullMode = Cull.CounterClockwise;
                    }
                    else
                    {
                        device.RenderState.CullMode = Cull.None;
                    }
                    device.BeginScene();
                    device.SetStreamSource(0, vb, 0);
                    device.Indices = ib;


                    // The z-buffer state is written only when it differs from the check box.
                    if (chkUseZ.Checked != device.RenderState.ZBufferEnable)
                    {
                        device.RenderState.ZBufferEnable = chkUseZ.Checked;
                    }
                    if (chkWire.Checked)
                    {
                        device.RenderState.FillMode = FillMode.WireFrame;
                    }
                    else
                    {
                        device.RenderState.FillMode = FillMode.Solid;
                    }
                    // Escape forces a clear for this frame even when chkClear is off, wiping the
                    // accumulated trails.
                    if (chkClear.Checked || keys[Key.Escape])
                    {
                        klear();
                    }

                    // The camera sits at the pan position and looks at (panx, pany, 0). Panning
                    // therefore moves eye and target together, and the view stays parallel to z.
                    device.Transform.View = Matrix.LookAtLH(new Vector3(panx, pany, cameraz), new Vector3(panx, pany, 0), new Vector3(0.0f, 1.0f, 0.0f));
                    // With rotation stopped, only the manual turns apply. The automatic angles are
                    // computed from iii, so unchecking the box makes the object jump to the
                    // current step's angle rather than resume where it stopped.
                    if (chkStopRotating.Checked)
                    {
                        device.Transform.World =
                            Matrix.RotationZ(turnz)
                            * Matrix.RotationY(turny)
                            * Matrix.RotationX(turnx);
                    }
                    else
                    {
                        device.Transform.World =
                            Matrix.RotationZ(srotz + turnz)
                            * Matrix.RotationY(sroty + turny)
                            * Matrix.RotationX(srotx + turnx);
                    }





                    // Holding S skips the draw call, while the scene still begins and ends.
                    if (!keys[Key.S])
                    {

                        // Whole mode draws every triangle. Otherwise drawing starts L·3 indices
                        // before the end of the first base sphere's indices. For example, if that
                        // sphere has 486 indices and L = 9, drawing starts at 459; with 1000
                        // indices in all, it covers (1000-459)/3 = 180 triangles, with integer
                        // division dropping the remainder. The first base sphere's earlier
                        // triangles are not drawn, but everything after them is.
                        if (chkStartWholeSphere.Checked)
                        {
                            device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, verticesList.Count, 0, indicesList.Count / 3);
                        }
                        else
                        {
                            int firstpartialloc = sphereList[0].index.Length - (sphereList[0].getNumLinesOfLongitude() * 3);
                            int numpartialtriangles = (indicesList.Count - firstpartialloc) / 3;
                            device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, verticesList.Count, firstpartialloc, numpartialtriangles);
                        }
                    }


                    device.EndScene();

                    // Presents only every nudInterval steps; with 12, that is steps 0, 12, 24 and
                    // so on. The steps in between still draw into the back buffer, so without
                    // clearing they accumulate.
                    if (iii % (int)nudInterval.Value == 0)
                    {
                        device.Present();
                    }
                    // Pumps window messages so buttons, closing and the panel keep responding;
                    // this is how stop gets set during a run.
                    Application.DoEvents();

                }

            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(exc.Message + "\r\n" + exc.StackTrace);
            }

            finally
            {
                // Runs on both normal finish and failure. The panel is shown again because the
                // grave key or the third button may have hidden it.
                stop = false;
                doingdrawing = false;
                indicator.BackColor = System.Windows.Forms.Control.DefaultBackColor;
                panel1.Visible = true;
            }
        }

        /// <summary>
        /// Non-interactive mode. It builds a fixed set of spheres or cubes once, then on each step
        /// can grow, shrink or rotate them on the CPU, copy their corners into vertices and re-send
        /// vb. It draws with a world rotation that grows with the step and a camera that swings
        /// along z. The index buffer is built once, because the topology never changes during the
        /// run.
        /// </summary>
        private void drawPalinka()
        {
            InitializeKeyboard();
            InitializeKMouse();
            stop = true;
            panel1.Focus();
            int numberofthings;
            bool onlysphere = false;
            float steprotz = 0.0f;
            float steproty = 0.0f;
            float steprotx = 0.0f;
            try
            {
                indicator.BackColor = Color.Violet;
                CameraPositioning();
                InitializeDevice();
                if (chkClearBefore.Checked)
                {
                    ColorConverter cc = new ColorConverter();
                    clearColor = (Color)cc.ConvertFromString(comboColor.SelectedItem.ToString());
                    klear();
                }
                // Either path fills vertices and indices and uploads vb and ib; numberofthings
                // records how many shapes were built.
                if (chkSpheres.Checked)
                {
                    sphereDeclaration();
                    SphereVertexDeclaration();
                    numberofthings = numSpheres;
                    onlysphere = true;
                }
                else
                {
                    cubeDeclaration();
                    VertexDeclaration();
                    numberofthings = numCubes;
                }


                // Number of cubes drawn this step. It differs from numberofthings only when
                // chkDecrease is checked.
                int numberthings = numberofthings;
                stop = false;
                int iii = 0;
                int steps = (int)nudSteps.Value;
                double bounces = (double)nudBounces.Value;
                double bdepth = (double)nudBounceDepth.Value;
                float cameraz = (float)nudCameraz.Value;
                float turnz = 0.0f;
                float turny = 0.0f;
                float turnx = 0.0f;
                float viewxycoeff = 0.01f;
                float viewx = 0.0f;
                float viewy = 0.0f;
                float viewstep = 0.01f;
                float scale = 0.0f;
                for (; iii < steps && !stop; iii++)
                {
                    // Shrinks the drawn count linearly toward zero. With 500 steps and 500 cubes,
                    // step 250 draws round(0.5·500) = 250. Only the cube draw call uses this
                    // count.
                    if (chkDecrease.Checked)
                    {
                        numberthings = (int)Math.Round((float)(steps - iii) / steps * numberofthings);
                    }
                    else
                    {
                        numberthings = numberofthings;
                    }
                    bool currentlyDoingStuff = false;
                    KeyboardState keyboard1 = keyboard.GetCurrentKeyboardState();
                    MouseState mouseState = kmouse.CurrentMouseState;
                    byte[] mouseButton = mouseState.GetMouseButtons();
                    if (mouseButton[0] == 0 && mouseState.Z != 0)
                    {
                        cameraz += mouseState.Z / 240.0f;
                    }
                    // Right drag turns about x and y by 0.01 per mouse unit. The wheel during the
                    // drag moves the camera by 0.01 per 120-unit notch, far less than the 0.5 it
                    // moves without the button.
                    if (mouseButton[1] != 0)
                    {
                        if (mouseState.X != 0 || mouseState.Y != 0 || mouseState.Z != 0)
                        {
                            turnx += viewxycoeff * mouseState.Y;
                            turny += viewxycoeff * mouseState.X;
                            cameraz += viewxycoeff * mouseState.Z / 120.0f;
                        }
                    }
                    // Pan keys. Here X decreases viewx and Z increases it, the opposite sense to
                    // drawPalinka2.
                    if (keyboard1[Key.X])
                    {
                        viewx -= viewstep;
                    }
                    if (keyboard1[Key.Z])
                    {
                        viewx += viewstep;
                    }
                    if (keyboard1[Key.C])
                    {
                        viewy += viewstep;
                    }
                    if (keyboard1[Key.D])
                    {
                        viewy -= viewstep;
                    }
                    // Key 1 lowers a shared scale by 0.01 per step held and applies it to every
                    // sphere. Once the value would drop past -0.5, it is pinned at -0.5 and not
                    // re-applied. Key 2 raises the scale with no upper limit. Both keys act only
                    // in sphere mode.
                    if (keyboard1[Key.D1])
                    {
                        if (onlysphere)
                        {
                            scale -= 0.01f;
                            if (scale > -0.5f)
                            {
                                currentlyDoingStuff = true;
                                for (int tt = 0; tt < numberofthings; tt++)
                                {
                                    spheres[tt].GrowShrink(scale);
                                }
                            }
                            else
                            {
                                scale = -0.5f;
                            }
                        }
                    }
                    if (keyboard1[Key.D2])
                    {
                        if (onlysphere)
                        {
                            scale += 0.01f;
                            currentlyDoingStuff = true;
                            for (int tt = 0; tt < numberofthings; tt++)
                            {
                                spheres[tt].GrowShrink(scale);
                            }
                        }
                    }
                    // Per-step rotation from the x, y and z boxes, in tenths of a degree. It is
                    // multiplied by iii below, so changing a box mid-run rescales the whole
                    // accumulated angle at once.
                    steprotz = (float)((float)nudZ.Value * 2.0 * Math.PI / 3600.0);
                    steproty = (float)((float)nudY.Value * 2.0 * Math.PI / 3600.0);
                    steprotx = (float)((float)nudX.Value * 2.0 * Math.PI / 3600.0);
                    doingdrawing = true;
                    // Only the individual lights and the z-buffer follow their boxes each step
                    // here. Lighting and culling keep whatever CameraPositioning set at the start
                    // of the run.
                    device.Lights[0].Enabled = chkLight0.Checked;
                    device.Lights[1].Enabled = chkLight1.Checked;
                    device.Lights[2].Enabled = chkLight2.Checked;
                    device.Lights[3].Enabled = chkLight3.Checked;
                    if (chkUseZ.Checked != device.RenderState.ZBufferEnable)
                    {
                        device.RenderState.ZBufferEnable = chkUseZ.Checked;
                    }
                    if (onlysphere)
                    {
                        // Bulge mode passes the current step and the total steps to each sphere,
                        // so the size follows the run's progress.
                        if (chkGrowShrink.Checked)
                        {
                            currentlyDoingStuff = true;
                            for (int fff = 0; fff < numberofthings; fff++)
                            {
                                spheres[fff].GrowShrink(iii, steps);
                            }
                        }
                        if (chkRotateCubes.Checked)
                        {
                            currentlyDoingStuff = true;
                            for (int fff = 0; fff < numberofthings; fff++)
                            {
                                spheres[fff].Rotate();



                                spheres[fff].CalculateNormals();
                            }

                        }
                        // Any change to sphere corners is copied into vertices with a stride of
                        // spheres[0].corner.Length, matching the layout SphereVertexDeclaration
                        // used, and the whole array is re-sent. The indices stay valid because the
                        // corner counts do not change.
                        if (currentlyDoingStuff)
                        {
                            for (int yyy = 0; yyy < numSpheres; yyy++)
                            {
                                for (int yy = 0; yy < spheres[0].corner.Length; yy++)
                                {
                                    vertices[yyy * spheres[0].corner.Length + yy] = spheres[yyy].corner[yy];
                                }
                            }
                            vb.SetData(vertices, 0, LockFlags.None);
                        }
                    }
                    else
                    {
                        // Cubes only rotate. Their 8 corners each are copied at a stride of 8 to
                        // match VertexDeclaration.
                        if (chkRotateCubes.Checked)
                        {
                            for (int fff = 0; fff < numberofthings; fff++)
                            {
                                cubes[fff].Rotate();



                                cubes[fff].CalculateNormals();
                            }
                            for (int yyy = 0; yyy < numCubes; yyy++)
                            {
                                for (int yy = 0; yy < 8; yy++)
                                {
                                    vertices[yyy * 8 + yy] = cubes[yyy].corner[yy];
                                }

                            }
                            vb.SetData(vertices, 0, LockFlags.None);
                        }
                    }
                    device.BeginScene();
                    device.SetStreamSource(0, vb, 0);
                    device.Indices = ib;

                    if (chkWire.Checked)
                    {
                        device.RenderState.FillMode = FillMode.WireFrame;
                    }
                    else
                    {
                        device.RenderState.FillMode = FillMode.Solid;
                    }
                    if (chkClear.Checked)
                    {

                        klear();

                    }
                    // Bounce: the camera z swings by bdepth * sin(bounces * 2π * iii / steps).
                    // bounces = 1 gives one full swing over the run; bdepth 5 moves it ±5 around
                    // cameraz.
                    device.Transform.View = Matrix.LookAtLH(new Vector3(viewx, viewy, cameraz - (float)(bdepth * Math.Sin(bounces * iii * Math.PI * 2 / steps))), new Vector3(viewx, viewy, 0), new Vector3(0.0f, 1.0f, 0.0f));
                    // The world rotation grows linearly with the step, plus the manual turns. In
                    // this row-vector product, the Z rotation is applied first, then Y, then X.
                    device.Transform.World =
                        Matrix.RotationZ(steprotz * iii + turnz)
                        * Matrix.RotationY(steproty * iii + turny)
                        * Matrix.RotationX(steprotx * iii + turnx);




                    // Spheres draw every triangle. Cubes draw numberthings·12 triangles (two per
                    // face), which covers exactly the first numberthings cubes because each cube's
                    // 36 indices are contiguous.
                    if (onlysphere)
                    {
                        device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, vertices.Length, 0, indices.Length / 3);
                    }
                    else
                    {
                        device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, vertices.Length, 0, numberthings * 6 * 2);
                    }
                    device.EndScene();
                    if (iii % (int)nudInterval.Value == 0)
                    {
                        device.Present();
                    }
                    Application.DoEvents();

                }
                // A final Present shows the last frame even when the last step did not fall on a
                // presentation interval.
                device.Present();
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(exc.Message);
            }

            finally
            {

                stop = false;
                doingdrawing = false;

                indicator.BackColor = System.Windows.Forms.Control.DefaultBackColor;




            }
        }

        /// <summary>
        /// Returns a remainder in 0..b-1 even for negative a, when b &gt; 0. For a &lt; 0 the sum
        /// is |a|·(b-1), which is non-negative and congruent to a. Examples: MathMod(-1, 5) = 4,
        /// and MathMod(7, 5) = 42 % 5 = 2. The product a·b can overflow for large values, and b = 0
        /// throws.
        /// </summary>
        private static int MathMod(int a, int b)
        {
            return (Math.Abs(a * b) + a) % b;
        }

        /// <summary>
        /// Builds numCubes cubes with edge nudEdge/100 and centres from Next(-30, 30)/10, so each
        /// coordinate is one of -3.0 to 2.9 in steps of 0.1. The alpha range passed runs from
        /// nudMinAlpha to nudMaxalpha + 1.
        /// </summary>
        private void cubeDeclaration()
        {
            numCubes = (int)nudCubes.Value;
            cubes = new cube[numCubes];

            for (int iii = 0; iii < numCubes; iii++)
            {
                cubes[iii] = new cube((float)nudEdge.Value / 100, rrr.Next(-30, 30) / 10.0f, rrr.Next(-30, 30) / 10.0f, rrr.Next(-30, 30) / 10.0f, rrr, (int)nudMinAlpha.Value, (int)nudMaxalpha.Value + 1);
            }
        }
        /// <summary>
        /// Same construction as cubeDeclaration, but collected into cubeList instead of the array.
        /// </summary>
        private void cubeListDeclaration()
        {
            numCubes = (int)nudCubes.Value;
            cubeList = new List<cube>();

            for (int iii = 0; iii < numCubes; iii++)
            {
                cube c = new cube((float)nudEdge.Value / 100, rrr.Next(-30, 30) / 10.0f, rrr.Next(-30, 30) / 10.0f, rrr.Next(-30, 30) / 10.0f, rrr, (int)nudMinAlpha.Value, (int)nudMaxalpha.Value + 1);
                cubeList.Add(c);
            }
        }

        /// <summary>
        /// Spheres take their count from nudCubes and share the size, spacing, alpha range, line
        /// count, colouring and bulge settings. progress.Refresh repaints the label immediately,
        /// because messages are not pumped during the build.
        /// </summary>
        private void sphereDeclaration()
        {
            numSpheres = (int)nudCubes.Value;
            spheres = new sphere[numSpheres];

            for (int iii = 0; iii < numSpheres; iii++)
            {
                spheres[iii] = new sphere(nudEdge.Value, nudSpacing.Value, rrr, (int)nudMinAlpha.Value, (int)nudMaxalpha.Value + 1, (int)nudSpherelines.Value, chkMulti.Checked, (int)nudBulgeTimes.Value);
                progress.Text = "" + iii;
                progress.Refresh();
            }
        }

        /// <summary>
        /// Each sphere is stored only as the result of TranslateAndCreate with zero offsets and
        /// zero turns, with whole passed through from chkStartWholeSphere.
        /// </summary>
        private void sphereListDeclaration(bool whole)
        {
            numSpheres = (int)nudCubes.Value;
            sphereList = new List<sphere>();

            for (int iii = 0; iii < numSpheres; iii++)
            {
                sphere s = new sphere(nudEdge.Value, nudSpacing.Value, rrr, (int)nudMinAlpha.Value, (int)nudMaxalpha.Value + 1, (int)nudSpherelines.Value, chkMulti.Checked, (int)nudBulgeTimes.Value);

                sphereList.Add(s.TranslateAndCreate(0, 0, 0, 0, 0, 0, whole));


                progress.Text = "" + iii;
                progress.Refresh();
            }




        }


        /// <summary>
        /// Packs every cube into one vertex buffer and one index buffer: 8 vertices and 36 indices
        /// per cube, with each cube's local indices shifted by its vertex start, so index 5 of cube
        /// 2 becomes 5 + 16 = 21. The old buffers are disposed first, and ib is assumed to exist
        /// whenever vb does.
        /// </summary>
        private void VertexDeclaration()
        {
            if (vb != null) { vb.Dispose(); ib.Dispose(); }
            vb = new VertexBuffer(typeof(CustomVertex.PositionNormalColored), numCubes * 8, device, Usage.Dynamic | Usage.WriteOnly, CustomVertex.PositionNormalColored.Format, Pool.Default);
            ib = new IndexBuffer(typeof(int), numCubes * 6 * 6, device, Usage.WriteOnly, Pool.Default);
            vertices = new CustomVertex.PositionNormalColored[numCubes * 8];

            indices = new int[numCubes * 6 * 6];
            for (int iii = 0; iii < numCubes; iii++)
            {
                for (int i = 0; i < 8; i++)
                {
                    vertices[iii * 8 + i] = cubes[iii].corner[i];
                }
                for (int i = 0; i < 36; i++)
                {
                    indices[iii * 36 + i] =
                        cubes[iii].index[i] + iii * 8;

                }
            }



            vb.SetData(vertices, 0, LockFlags.None);
            ib.SetData(indices, 0, LockFlags.None);

        }
        /// <summary>
        /// List form of VertexDeclaration. It fills verticesList and indicesList from cubeList and
        /// uploads them, taking per-cube counts from cubeList[0]. Errors are shown and swallowed.
        /// </summary>
        private void VertexListDeclaration()
        {
            try
            {
                vb = new VertexBuffer(typeof(CustomVertex.PositionNormalColored), cubeList[0].corner.Length * numCubes, device, Usage.Dynamic | Usage.WriteOnly, CustomVertex.PositionNormalColored.Format, Pool.Default);
                ib = new IndexBuffer(typeof(int), cubeList[0].index.Length * numCubes, device, Usage.WriteOnly, Pool.Default);

                verticesList = new ArrayList();
                indicesList = new ArrayList();
                for (int iii = 0; iii < numCubes; iii++)
                {
                    for (int i = 0; i < cubeList[0].corner.Length; i++)
                    {
                        verticesList.Add(cubeList[iii].corner[i]);
                    }
                    for (int i = 0; i < cubeList[0].index.Length; i++)
                    {
                        indicesList.Add(cubeList[iii].index[i] + iii * cubeList[0].corner.Length);

                    }
                }



                vb.SetData(verticesList.ToArray(typeof(CustomVertex.PositionNormalColored)), 0, LockFlags.None);
                ib.SetData(indicesList.ToArray(typeof(int)), 0, LockFlags.None);
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(exc.Message + "\r\n" + exc.StackTrace);
            }
        }

        /// <summary>
        /// Sphere form of VertexDeclaration. Stride and sizes come from spheres[0], so every sphere
        /// must have the same corner and index counts. With 100 corners each, index 7 of sphere 2
        /// becomes 207.
        /// </summary>
        private void SphereVertexDeclaration()
        {
            if (vb != null) { vb.Dispose(); ib.Dispose(); }
            vb = new VertexBuffer(typeof(CustomVertex.PositionNormalColored), spheres[0].corner.Length * numSpheres, device, Usage.Dynamic | Usage.WriteOnly, CustomVertex.PositionNormalColored.Format, Pool.Default);
            ib = new IndexBuffer(typeof(int), spheres[0].index.Length * numSpheres, device, Usage.WriteOnly, Pool.Default);
            vertices = new CustomVertex.PositionNormalColored[spheres[0].corner.Length * numSpheres];

            indices = new int[spheres[0].index.Length * numSpheres];
            for (int iii = 0; iii < numSpheres; iii++)
            {
                for (int i = 0; i < spheres[0].corner.Length; i++)
                {
                    vertices[iii * spheres[0].corner.Length + i] = spheres[iii].corner[i];
                }
                for (int i = 0; i < spheres[0].index.Length; i++)
                {
                    indices[iii * spheres[0].index.Length + i] =
                        spheres[iii].index[i] + iii * spheres[0].corner.Length;

                }
            }



            vb.SetData(vertices, 0, LockFlags.None);
            ib.SetData(indices, 0, LockFlags.None);

        }

        /// <summary>
        /// Initial upload for drawPalinka2. verticesList and indicesList are recreated here, which
        /// drops any mesh left from a previous interactive run, and sizes come from sphereList[0].
        /// The buffers created here are replaced when the first new part is added.
        /// </summary>
        private void SphereListVertexDeclaration()
        {
            try
            {
                vb = new VertexBuffer(typeof(CustomVertex.PositionNormalColored), sphereList[0].corner.Length * numSpheres, device, Usage.Dynamic | Usage.WriteOnly, CustomVertex.PositionNormalColored.Format, Pool.Default);
                ib = new IndexBuffer(typeof(int), sphereList[0].index.Length * numSpheres, device, Usage.WriteOnly, Pool.Default);

                verticesList = new ArrayList();
                indicesList = new ArrayList();
                for (int iii = 0; iii < numSpheres; iii++)
                {
                    for (int i = 0; i < sphereList[0].corner.Length; i++)
                    {
                        verticesList.Add(sphereList[iii].corner[i]);
                    }
                    for (int i = 0; i < sphereList[0].index.Length; i++)
                    {
                        indicesList.Add(sphereList[iii].index[i] + iii * sphereList[0].corner.Length);

                    }
                }



                vb.SetData(verticesList.ToArray(typeof(CustomVertex.PositionNormalColored)), 0, LockFlags.None);
                ib.SetData(indicesList.ToArray(typeof(int)), 0, LockFlags.None);
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(exc.Message + "\r\n" + exc.StackTrace);
            }

        }

        /// <summary>
        /// Startup order matters: InitializeParams creates the device, then CameraPositioning and
        /// InitializeDevice configure it, and the clear runs before the message loop starts.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Form1 form = new Form1();
            form.Text = "jaltenex - palinka 12 x86";
            form.StartPosition = FormStartPosition.CenterScreen;
            form.InitializeParams();
            form.CameraPositioning();
            form.InitializeDevice();

            form.klear();
            Application.Run(form);
        }

        /// <summary>
        /// Sets a 60° (π/3) perspective, with the aspect ratio taken from the whole form's size,
        /// near plane 1 and far plane 200. It also sets a default view from z = -25 and four
        /// lights: directional along +x, two spots at z = 15 and z = -15 facing each other, and
        /// directional along -x. Every light starts disabled here; the loops switch them from
        /// chkLight0 to chkLight3.
        /// </summary>
        public void CameraPositioning()
        {
            device.Transform.Projection = Matrix.PerspectiveFovLH((float)Math.PI / 3, (float)this.Width / this.Height, 1.0f, 200.0f);
            device.Transform.View = Matrix.LookAtLH(new Vector3(0, 0, -25), new Vector3(0, 0, 0), new Vector3(0, 1, 0));
            device.RenderState.Lighting = chkLight.Checked;
            if (chkCull.Checked)
            {
                device.RenderState.CullMode = Cull.CounterClockwise;
            }
            else
            {
                device.RenderState.CullMode = Cull.None;
            }

            device.Lights[0].Type = LightType.Directional;
            device.Lights[0].Diffuse = Color.White;
            device.Lights[0].Ambient = Color.White;

            device.Lights[0].Direction = new Vector3(1.0f, 0.0f, 0.0f);
            device.Lights[0].Enabled = false;
            device.Lights[1].Type = LightType.Spot;
            device.Lights[1].Position = new Vector3(0, 0, 15);
            device.Lights[1].Direction = new Vector3(0.0f, 0.0f, -1.0f);
            device.Lights[1].Diffuse = Color.Snow;
            device.Lights[1].Range = 30;
            device.Lights[1].InnerConeAngle = 1.0f;
            device.Lights[1].OuterConeAngle = 2.0f;
            device.Lights[1].Falloff = 31;
            device.Lights[1].Attenuation0 = 1;
            device.Lights[1].Enabled = false;
            device.Lights[2].Type = LightType.Spot;
            device.Lights[2].Position = new Vector3(0, 0, -15);
            device.Lights[2].Direction = new Vector3(0.0f, 0.0f, 1.0f);
            device.Lights[2].Diffuse = Color.PowderBlue;
            device.Lights[2].Range = 30;
            device.Lights[2].InnerConeAngle = 1.0f;
            device.Lights[2].OuterConeAngle = 2.0f;
            device.Lights[2].Falloff = 31;
            device.Lights[2].Attenuation0 = 1;
            device.Lights[2].Enabled = false;
            device.Lights[3].Type = LightType.Directional;
            device.Lights[3].Diffuse = Color.FloralWhite;
            device.Lights[3].Ambient = Color.FloralWhite;

            device.Lights[3].Direction = new Vector3(-1.0f, 0.0f, 0.0f);
            device.Lights[3].Enabled = false;
        }

        /// <summary>
        /// Creates a windowed hardware device on adapter 0 that renders into this form, with
        /// software vertex processing and a 16-bit automatic depth buffer. Nothing can draw without
        /// the device, so failure ends the process with exit code 1.
        /// </summary>
        public void InitializeParams()
        {
            try
            {
                PresentParameters presentParams = new PresentParameters();
                presentParams.Windowed = true;
                presentParams.SwapEffect = SwapEffect.Discard;
                presentParams.EnableAutoDepthStencil = true;
                presentParams.AutoDepthStencilFormat = DepthFormat.D16;
                device = new Microsoft.DirectX.Direct3D.Device(0, Microsoft.DirectX.Direct3D.DeviceType.Hardware, this, CreateFlags.SoftwareVertexProcessing, presentParams);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
                Environment.Exit(1);
            }
        }
        /// <summary>
        /// Enables standard alpha blending (source·alpha + destination·(1 - alpha)), so each
        /// vertex's alpha makes its shape translucent. It also turns the z-buffer on and sets the
        /// vertex format that every buffer here uses.
        /// </summary>
        public void InitializeDevice()
        {
            try
            {
                device.RenderState.SourceBlend = Blend.SourceAlpha;
                device.RenderState.DestinationBlend = Blend.InvSourceAlpha;
                device.RenderState.AlphaBlendEnable = true;
                device.RenderState.ZBufferEnable = true;
                device.VertexFormat = CustomVertex.PositionNormalColored.Format;
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
                Application.Exit();
            }
        }
        /// <summary>
        /// Background, non-exclusive access lets the loops read keys whichever window has focus,
        /// while other windows still receive them. Failures are shown and not rethrown.
        /// </summary>
        public void InitializeKeyboard()
        {
            try
            {
                if (keyboard != null) { keyboard.Dispose(); }
                keyboard = new Microsoft.DirectX.DirectInput.Device(SystemGuid.Keyboard);
                if (keyboard == null)
                {
                    throw new Exception("No keyboard found.");
                }
                keyboard.SetCooperativeLevel(this, CooperativeLevelFlags.Background | CooperativeLevelFlags.NonExclusive);
                keyboard.Acquire();
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message + "\r\n" + e.StackTrace);
            }
        }
        /// <summary>
        /// Same setup for the mouse. The loops treat X, Y and Z of CurrentMouseState as movement
        /// since the previous read.
        /// </summary>
        public void InitializeKMouse()
        {
            try
            {
                if (kmouse != null) { kmouse.Dispose(); }
                kmouse = new Microsoft.DirectX.DirectInput.Device(SystemGuid.Mouse);
                if (kmouse == null)
                {
                    throw new Exception("No kmouse found.");
                }
                kmouse.SetCooperativeLevel(this, CooperativeLevelFlags.Background | CooperativeLevelFlags.NonExclusive);
                kmouse.Acquire();
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message + "\r\n" + e.StackTrace);
            }
        }
        private void Form1_Load(object sender, EventArgs e)
        {
            klear();
        }





        /// <summary>
        /// Writes one element, under a palinka root, for each panel control with a non-empty
        /// AccessibleDescription, named after it. NumericUpDown values are written as decimal text,
        /// check boxes as True or False, and the combo as its selected index. Types are matched
        /// exactly, so subclasses are skipped. Any exception is shown and stops the save.
        /// </summary>
        private void saveConfig(String f)
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", null, "yes");
            doc.AppendChild(dec);
            XmlElement pelem = doc.CreateElement("palinka");
            doc.AppendChild(pelem);
            try
            {
                XmlElement elem;
                foreach (Control c in panel1.Controls)
                {
                    if (c.GetType() == typeof(NumericUpDown))
                    {
                        if ((c.AccessibleDescription != null) && (c.AccessibleDescription != ""))
                        {
                            elem = doc.CreateElement(c.AccessibleDescription);
                            elem.InnerText = (((NumericUpDown)c).Value).ToString();
                            pelem.AppendChild(elem);
                        }
                    }
                    else if (c.GetType() == typeof(CheckBox))
                    {
                        if ((c.AccessibleDescription != null) && (c.AccessibleDescription != ""))
                        {
                            elem = doc.CreateElement(c.AccessibleDescription);
                            elem.InnerText = (((CheckBox)c).Checked).ToString();
                            pelem.AppendChild(elem);
                        }
                    }
                    else if (c.GetType() == typeof(ComboBox))
                    {
                        if ((c.AccessibleDescription != null) && (c.AccessibleDescription != ""))
                        {
                            elem = doc.CreateElement(c.AccessibleDescription);
                            elem.InnerText = ((ComboBox)c).SelectedIndex.ToString();
                            pelem.AppendChild(elem);
                        }
                    }
                }
                doc.Save(f);
            }
            catch (Exception pecs)
            {
                System.Windows.Forms.MessageBox.Show("Error: " + pecs.Message);
            }
        }

        /// <summary>
        /// Reads the same layout, with DTD processing prohibited. Each described control needs
        /// exactly one /palinka/&lt;name&gt; element; a missing or repeated one shows a message,
        /// and that control keeps its value. Numbers are clamped to the control's range (a saved
        /// cameraz of 50 becomes 30), and the combo index to 0..colorNames.Length-1. A value that
        /// fails conversion throws, ending the load for the remaining controls. clearColor is not
        /// updated here.
        /// </summary>
        private void loadConfig(String f)
        {
            // Holds the most recent missing-element message, so the final error text can name it.
            // It is not the control whose value failed to convert.
            String lastProblem = "";
            try
            {

                XPathDocument doc;
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Prohibit;
                using (XmlReader reader = XmlReader.Create(f, settings))
                {
                    doc = new XPathDocument(reader);
                }
                XPathNavigator navigator = doc.CreateNavigator();
                XPathNodeIterator iterator;
                decimal min;
                decimal max;
                decimal a;
                foreach (Control c in panel1.Controls)
                {
                    if (c.GetType() == typeof(NumericUpDown))
                    {
                        if ((c.AccessibleDescription != null) && (c.AccessibleDescription != ""))
                        {
                            iterator = navigator.Select("/palinka/" + c.AccessibleDescription);
                            if (iterator.Count == 1)
                            {
                                iterator.MoveNext();
                                min = ((NumericUpDown)c).Minimum;
                                max = ((NumericUpDown)c).Maximum;
                                a = Convert.ToDecimal(iterator.Current.Value.ToString());
                                ((NumericUpDown)c).Value = Math.Max(Math.Min(a, max), min);

                            }
                            else
                            {
                                lastProblem = " (" + f + ") with '" + c.AccessibleDescription + "'";
                                System.Windows.Forms.MessageBox.Show("Problem in config (" + f + ") with '" + c.AccessibleDescription + "'");
                            }
                        }
                    }
                    else if (c.GetType() == typeof(CheckBox))
                    {
                        if ((c.AccessibleDescription != null) && (c.AccessibleDescription != ""))
                        {
                            iterator = navigator.Select("/palinka/" + c.AccessibleDescription);
                            if (iterator.Count == 1)
                            {
                                iterator.MoveNext();
                                ((CheckBox)c).Checked = Convert.ToBoolean(iterator.Current.Value.ToString());
                            }
                            else
                            {
                                lastProblem = " (" + f + ") with '" + c.AccessibleDescription + "'";
                                System.Windows.Forms.MessageBox.Show("Problem in config (" + f + ") with '" + c.AccessibleDescription + "'");
                            }
                        }
                    }
                    else if (c.GetType() == typeof(ComboBox))
                    {
                        if ((c.AccessibleDescription != null) && (c.AccessibleDescription != ""))
                        {
                            iterator = navigator.Select("/palinka/" + c.AccessibleDescription);
                            if (iterator.Count == 1)
                            {
                                iterator.MoveNext();
                                ((ComboBox)c).SelectedIndex = Math.Max(Math.Min(Convert.ToInt32(iterator.Current.Value.ToString()), colorNames.Length - 1), 0);
                            }
                            else
                            {
                                lastProblem = " (" + f + ") with '" + c.AccessibleDescription + "'";
                                System.Windows.Forms.MessageBox.Show("Problem in config (" + f + ") with '" + c.AccessibleDescription + "'");
                            }
                        }
                    }
                }

            }
            catch (Exception pecs)
            {
                System.Windows.Forms.MessageBox.Show("Error: " + pecs.Message + lastProblem);
            }
        }


        /// <summary>
        /// On repaint, the current back buffer is presented again; errors are shown.
        /// </summary>
        private void Form1_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                device.Present();
            }
            catch (Exception up)
            {
                System.Windows.Forms.MessageBox.Show(up.Message + "\r\n" + up.StackTrace);
            }
        }

        /// <summary>
        /// Saves the device's render target as a PNG beside the executable, named from the current
        /// time parts joined without zero padding. It then writes the settings to an XML file of
        /// the same name, so the image's settings can be restored with load config.
        /// </summary>
        private void btnSaveStuff_Click(object sender, EventArgs e)
        {
            try
            {
                Surface s = device.GetRenderTarget(0);
                DateTime now = DateTime.Now;
                String fn = "palinka_" + now.Year + now.Month + now.Day + "_" + now.Hour + now.Minute + now.Second + "__" + now.Millisecond;
                String curdir = Path.GetDirectoryName(Application.ExecutablePath);
                SurfaceLoader.Save(curdir + "\\" + fn + ".png", ImageFileFormat.Png, s);
                s.Dispose();
                saveConfig(curdir + "\\" + fn + ".xml");
            }
            catch (Exception up)
            {
                System.Windows.Forms.MessageBox.Show(up.Message);
            }
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            stop = true;
        }

        /// <summary>
        /// A right click on the form area outside the panel toggles the panel.
        /// </summary>
        private void Form1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                panel1.Visible = !panel1.Visible;
            }
        }

        private void btnLoadXML_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "palinka config files|*.xml";
                ofd.Title = "Open a config file";
                ofd.ShowDialog();
                // A cancelled dialog leaves FileName empty, so nothing is loaded.
                if (ofd.FileName != "")
                {
                    loadConfig(ofd.FileName);
                }
            }
            catch (Exception up)
            {
                System.Windows.Forms.MessageBox.Show(up.Message + "\r\n" + up.StackTrace);
            }
        }

        /// <summary>
        /// Start or stop. If no loop is running, it runs one synchronously, chosen by
        /// chkBoxInteractive. A click while a loop runs reaches here through DoEvents, sees
        /// doingdrawing and only sets stop. stop is also left true after a run returns, but both
        /// loops reset it to false before their first step.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (!doingdrawing)
            {
                focusTarget.Focus();
                if (chkBoxInteractive.Checked)
                {
                    drawPalinka2();
                }
                else
                {
                    drawPalinka();
                }
            }
            stop = true;
        }

        /// <summary>
        /// Builds a small test mesh and animates it for 10000 frames. The mesh is a fan of 12
        /// triangles around a centre vertex at the origin, then two more rings of 12 vertices on
        /// the unit circle, each joined to the previous ring by two triangles per segment. Every
        /// frame recomputes vertex normals from face normals and rebuilds both buffers, and right
        /// drag rotates the mesh and reshapes its x coordinates. The designer disables and hides
        /// this button.
        /// </summary>
        private void btnChrest_Click(object sender, EventArgs e)
        {
            try
            {

                Random rrrrr = new Random();

                float viewx = 0.0f;
                float viewy = 0.0f;
                float viewz = 0.0f;
                float viewxycoeff = 0.1f;
                InitializeKeyboard();
                InitializeKMouse();
                CameraPositioning();
                InitializeDevice();
                device.Transform.View = Matrix.LookAtLH(new Vector3(0, 0, -10), new Vector3(0, 0, 0), new Vector3(0, 1, 0));
                klear();
                int ringnumber = 0;
                int numberoftrianglepoints = 12;
                ArrayList vertexpoints = new ArrayList();
                ArrayList indexpoints = new ArrayList();
                CustomVertex.PositionNormalColored v1 = new CustomVertex.PositionNormalColored();
                CustomVertex.PositionNormalColored v2 = new CustomVertex.PositionNormalColored();
                v1.Position = new Vector3(0, 0, 0);
                v1.Color = Color.Brown.ToArgb();
                vertexpoints.Add(v1);
                ArrayList arivertexpoints = new ArrayList();
                // arivertexpoints keeps each vertex's original x in the same order as
                // vertexpoints, so the reshaping below always starts from the original values.
                arivertexpoints.Add(v1.X);

                for (int i = 0; i < numberoftrianglepoints; i++)
                {
                    double angle = i * Math.PI * 2 / numberoftrianglepoints;
                    float Xvalue = (float)Math.Cos(angle);

                    float Yvalue = ringnumber;
                    float Zvalue = (float)Math.Sin(angle);
                    v2.Position = new Vector3(Xvalue, Yvalue, Zvalue);
                    v2.Color = Color.Black.ToArgb();
                    arivertexpoints.Add(v2.X);
                    vertexpoints.Add(v2);





                }


                // Fan triangles are (0, i+1, i+2), with the last one wrapping to vertex 1: for 12
                // points the last triangle is (0, 12, 1).
                for (int i = 0; i < numberoftrianglepoints; i++)
                {
                    int t1 = 0;
                    int t2 = i + 1;
                    int t3;
                    if (i < numberoftrianglepoints - 1)
                    {
                        t3 = i + 2;
                    }
                    else
                    {
                        t3 = 1;

                    }
                    indexpoints.Add(t1);
                    indexpoints.Add(t2);
                    indexpoints.Add(t3);

                }

                ringnumber++;
                vb = new VertexBuffer(typeof(CustomVertex.PositionNormalColored), vertexpoints.Count, device, Usage.Dynamic | Usage.WriteOnly, CustomVertex.PositionNormalColored.Format, Pool.Default);
                ib = new IndexBuffer(typeof(int), indexpoints.Count, device, Usage.WriteOnly, Pool.Default);
                float xd = (float)Math.PI / 30;
                for (; ringnumber < 3; ringnumber++)
                {
                    CustomVertex.PositionNormalColored vr = new CustomVertex.PositionNormalColored();
                    Vector4 v3 = new Vector4();
                    for (int j = 0; j < numberoftrianglepoints; j++)
                    {

                        double angle = j * Math.PI * 2 / numberoftrianglepoints;
                        float Xvalue = (float)Math.Cos(angle);

                        // Ring height is (ringnumber + π/30)·0.01, so rings 1 and 2 sit at about
                        // 0.0110 and 0.0210.
                        float Yvalue = (ringnumber + xd) * 0.01f;
                        float Zvalue = (float)Math.Sin(angle);

                        v3.X = Xvalue;
                        v3.Y = Yvalue;
                        v3.Z = Zvalue;
                        v3.W = 1;

                        Matrix.RotationZ(ringnumber * xd);

                        vr.Position = new Vector3(v3.X, v3.Y, v3.Z);
                        arivertexpoints.Add(v3.X);
                        vr.Color = Color.FromArgb(255, rrrrr.Next(255), rrrrr.Next(255), rrrrr.Next(255)).ToArgb();
                        vertexpoints.Add(vr);
                    }
                    // Two triangles per segment between this ring and the previous one. Vertex 0
                    // is the centre, so ring r begins at index r·12 + 1; for ring 1, k = 0 gives
                    // (1, 13, 14) and (14, 15, 1).
                    for (int k = 0; k < numberoftrianglepoints; k++)
                    {
                        int t1b, t2b, t3b, t4b;

                        if ((k + 2) % numberoftrianglepoints == 0)
                        {
                            t1b = (ringnumber) * numberoftrianglepoints + (k + 2);
                        }
                        else
                        {
                            t1b = (ringnumber) * numberoftrianglepoints + (k + 2) % numberoftrianglepoints;
                        }
                        if ((k + 1) % numberoftrianglepoints == 0)
                        {
                            t2b = (ringnumber) * numberoftrianglepoints + (k + 1);
                        }
                        else
                        {
                            t2b = (ringnumber) * numberoftrianglepoints + (k + 1) % numberoftrianglepoints;
                        }
                        if (k < numberoftrianglepoints - 1)
                        {
                            t3b = (ringnumber - 1) * numberoftrianglepoints + (k + 1) % numberoftrianglepoints;
                            t4b = t1b + 1;
                        }
                        else
                        {
                            t3b = (ringnumber - 1) * numberoftrianglepoints + (k + 1);
                            t4b = (t1b + 1) % numberoftrianglepoints;
                        }
                        indexpoints.Add(t3b);
                        indexpoints.Add(t2b);
                        indexpoints.Add(t1b);
                        indexpoints.Add(t1b);
                        indexpoints.Add(t4b);
                        indexpoints.Add(t3b);



                    }


                }


                // Buffers are disposed at the top of each frame and recreated after the vertex
                // data is updated, so each frame uploads the current positions and normals.
                for (int iii = 0; iii < 10000; iii++)
                {
                    vb.Dispose();
                    ib.Dispose();
                    MouseState mouse = kmouse.CurrentMouseState;
                    byte[] mouseButton = mouse.GetMouseButtons();
                    if (mouseButton[1] != 0)
                    {
                        if (mouse.X != 0 || mouse.Y != 0 || mouse.Z != 0)
                        {
                            viewx += viewxycoeff * mouse.Y;
                            viewy += viewxycoeff * mouse.X;
                            // Sets x = original·(1 + sin(i/100)/5), which varies gently with
                            // vertex index. Because it reads the stored original, repeated drags
                            // give the same shape.
                            for (int i = 0; i < vertexpoints.Count; i++)
                            {
                                CustomVertex.PositionNormalColored s = (CustomVertex.PositionNormalColored)vertexpoints[i];
                                float ari = (float)arivertexpoints[i];
                                s.X = (float)(ari + ari * Math.Sin(i / 100.0f) / 5.0);
                                vertexpoints[i] = s;
                            }
                        }
                    }
                    for (int i = 0; i < vertexpoints.Count / 3; i++)
                    {
                        CustomVertex.PositionNormalColored s7 = (CustomVertex.PositionNormalColored)vertexpoints[i];
                        s7.Normal -= s7.Normal;
                        vertexpoints[i] = s7;
                    }
                    // Adds each triangle's unit face normal to its three vertices; the loop below
                    // then normalises every vertex normal, giving smooth shading from the average
                    // of the adjacent faces.
                    for (int i = 0; i < indexpoints.Count / 3; i++)
                    {
                        CustomVertex.PositionNormalColored s1 = (CustomVertex.PositionNormalColored)vertexpoints[(int)indexpoints[i * 3]];
                        CustomVertex.PositionNormalColored s2 = (CustomVertex.PositionNormalColored)vertexpoints[(int)indexpoints[i * 3 + 1]];
                        CustomVertex.PositionNormalColored s3 = (CustomVertex.PositionNormalColored)vertexpoints[(int)indexpoints[i * 3 + 2]];
                        Vector3 edge1 = s2.Position - s1.Position;
                        Vector3 edge2 = s1.Position - s3.Position;
                        Vector3 facenormal = Vector3.Cross(edge1, edge2);
                        facenormal.Normalize();
                        s1.Normal += facenormal;
                        s2.Normal += facenormal;
                        s3.Normal += facenormal;
                        vertexpoints[(int)indexpoints[i * 3]] = s1;
                        vertexpoints[(int)indexpoints[i * 3 + 1]] = s2;
                        vertexpoints[(int)indexpoints[i * 3 + 2]] = s3;
                    }
                    for (int i = 0; i < vertexpoints.Count; i++)
                    {
                        CustomVertex.PositionNormalColored s7 = (CustomVertex.PositionNormalColored)vertexpoints[i];
                        s7.Normal = Vector3.Normalize(s7.Normal);
                        vertexpoints[i] = s7;
                    }

                    vb = new VertexBuffer(typeof(CustomVertex.PositionNormalColored), vertexpoints.Count, device, Usage.Dynamic | Usage.WriteOnly, CustomVertex.PositionNormalColored.Format, Pool.Default);
                    ib = new IndexBuffer(typeof(int), indexpoints.Count, device, Usage.WriteOnly, Pool.Default);

                    vb.SetData(vertexpoints.ToArray(typeof(CustomVertex.PositionNormalColored)), 0, LockFlags.None);
                    ib.SetData(indexpoints.ToArray(typeof(int)), 0, LockFlags.None);
                    device.BeginScene();
                    device.SetStreamSource(0, vb, 0);
                    device.Indices = ib;
                    if (chkCull.Checked)
                    {
                        device.RenderState.CullMode = Cull.CounterClockwise;
                    }
                    else
                    {
                        device.RenderState.CullMode = Cull.None;
                    }
                    if (chkWire.Checked)
                    {
                        device.RenderState.FillMode = FillMode.WireFrame;
                    }
                    else
                    {
                        device.RenderState.FillMode = FillMode.Solid;
                    }

                    device.RenderState.Lighting = chkLight.Checked;


                    device.Lights[0].Enabled = chkLight0.Checked;
                    device.Lights[1].Enabled = chkLight1.Checked;
                    device.Lights[2].Enabled = chkLight2.Checked;
                    device.Lights[3].Enabled = chkLight3.Checked;
                    if (chkUseZ.Checked != device.RenderState.ZBufferEnable)
                    {
                        device.RenderState.ZBufferEnable = chkUseZ.Checked;
                    }
                    if (chkClear.Checked)
                    {

                        klear();

                    }
                    // The wheel moves the camera 0.05 per 120-unit notch, accumulated from the
                    // starting z of -10.
                    viewz += mouse.Z / 2400.0f;
                    device.Transform.World = Matrix.RotationY(viewy) * Matrix.RotationX(viewx);
                    device.Transform.View = Matrix.LookAtLH(new Vector3(0, 0, -10 + viewz), new Vector3(0, 0, 0), new Vector3(0.0f, 1.0f, 0.0f));


                    device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, vertexpoints.Count, 0, indexpoints.Count / 3);
                    device.EndScene();
                    if (iii % (int)nudInterval.Value == 0)
                    {
                        device.Present();
                    }
                    Application.DoEvents();
                }

            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(exc.Message + "\r\n" + exc.StackTrace);
            }
        }

        /// <summary>
        /// Draws one cube once, with edge 2 at the origin, fixed alpha 127 and a small fixed world
        /// rotation, and presents it immediately. The designer disables and hides this button.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            Random rrrrr = new Random();

            InitializeKeyboard();
            InitializeKMouse();
            CameraPositioning();
            InitializeDevice();
            device.Transform.View = Matrix.LookAtLH(new Vector3(0, 0, -10), new Vector3(0, 0, 0), new Vector3(0, 1, 0));
            klear();
            device.RenderState.Lighting = chkLight.Checked;
            device.Lights[0].Enabled = chkLight0.Checked;
            device.Lights[1].Enabled = chkLight1.Checked;
            device.Lights[2].Enabled = chkLight2.Checked;
            device.Lights[3].Enabled = chkLight3.Checked;
            numCubes = 1;
            cubeList = new List<cube>();

            for (int iii = 0; iii < numCubes; iii++)
            {
                cube c = new cube(2, 0, 0, 0, rrrrr, 127, 127);
                cubeList.Add(c);
            }


            try
            {
                vb = new VertexBuffer(typeof(CustomVertex.PositionNormalColored), cubeList[0].corner.Length * numCubes, device, Usage.Dynamic | Usage.WriteOnly, CustomVertex.PositionNormalColored.Format, Pool.Default);
                ib = new IndexBuffer(typeof(int), cubeList[0].index.Length * numCubes, device, Usage.WriteOnly, Pool.Default);

                verticesList = new ArrayList();
                indicesList = new ArrayList();
                for (int iii = 0; iii < numCubes; iii++)
                {
                    for (int i = 0; i < cubeList[0].corner.Length; i++)
                    {
                        verticesList.Add(cubeList[iii].corner[i]);
                    }
                    for (int i = 0; i < cubeList[0].index.Length; i++)
                    {
                        indicesList.Add(cubeList[iii].index[i] + iii * cubeList[0].corner.Length);

                    }
                }



                vb.SetData(verticesList.ToArray(typeof(CustomVertex.PositionNormalColored)), 0, LockFlags.None);
                ib.SetData(indicesList.ToArray(typeof(int)), 0, LockFlags.None);
            }
            catch (Exception exceptionthing)
            {
                System.Windows.Forms.MessageBox.Show(exceptionthing.Message + "\r\n" + exceptionthing.StackTrace);
            }
            device.BeginScene();
            device.SetStreamSource(0, vb, 0);
            device.Indices = ib;
            if (chkCull.Checked)
            {
                device.RenderState.CullMode = Cull.CounterClockwise;
            }
            else
            {
                device.RenderState.CullMode = Cull.None;
            }
            if (chkWire.Checked)
            {
                device.RenderState.FillMode = FillMode.WireFrame;
            }
            else
            {
                device.RenderState.FillMode = FillMode.Solid;
            }
            if (chkUseZ.Checked != device.RenderState.ZBufferEnable)
            {
                device.RenderState.ZBufferEnable = chkUseZ.Checked;
            }
            if (chkClear.Checked)
            {

                klear();

            }
            device.Transform.World = Matrix.RotationZ(0.1f) * Matrix.RotationY(0.2f) * Matrix.RotationX(0.2f);

            device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, verticesList.Count, 0, indicesList.Count / 3);
            device.EndScene();
            device.Present();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout of the panel and the form. The AccessibleDescription values set here are
        /// the XML element names used by saveConfig and loadConfig, and the Minimum and Maximum
        /// values are the bounds loadConfig clamps to. nudSteps, nudInterval and nudCycle have
        /// minimums of 100, 1 and 1, which keeps the loops' modulo divisors non-zero. Decimal
        /// arrays use the int[4] layout: { 10, 0, 0, -2147483648 } is -10 (sign bit set) and { 1,
        /// 0, 0, 65536 } is 0.1 (scale 1). The form opens maximised.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.btnChrest = new System.Windows.Forms.Button();
            this.chkStopRotating = new System.Windows.Forms.CheckBox();
            this.nudCycle = new System.Windows.Forms.NumericUpDown();
            this.chkCycle = new System.Windows.Forms.CheckBox();
            this.chkLight3 = new System.Windows.Forms.CheckBox();
            this.chkLight2 = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.nudSpacing = new System.Windows.Forms.NumericUpDown();
            this.chkUseOdd = new System.Windows.Forms.CheckBox();
            this.chkStartWholeSphere = new System.Windows.Forms.CheckBox();
            this.focusTarget = new System.Windows.Forms.Label();
            this.chkBoxWholeSpheres = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.chkBoxInteractive = new System.Windows.Forms.CheckBox();
            this.btnLoadXML = new System.Windows.Forms.Button();
            this.indicator = new System.Windows.Forms.Label();
            this.nudBulgeTimes = new System.Windows.Forms.NumericUpDown();
            this.chkGrowShrink = new System.Windows.Forms.CheckBox();
            this.chkUseZ = new System.Windows.Forms.CheckBox();
            this.chkLight1 = new System.Windows.Forms.CheckBox();
            this.chkLight0 = new System.Windows.Forms.CheckBox();
            this.chkRotateCubes = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.nudMinAlpha = new System.Windows.Forms.NumericUpDown();
            this.chkCull = new System.Windows.Forms.CheckBox();
            this.chkMulti = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.nudSpherelines = new System.Windows.Forms.NumericUpDown();
            this.chkSpheres = new System.Windows.Forms.CheckBox();
            this.progress = new System.Windows.Forms.Label();
            this.comboColor = new System.Windows.Forms.ComboBox();
            this.chkClearBefore = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.nudBounceDepth = new System.Windows.Forms.NumericUpDown();
            this.chkDecrease = new System.Windows.Forms.CheckBox();
            this.btnSaveStuff = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.nudEdge = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.nudCameraz = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.nudMaxalpha = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.nudBounces = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.nudInterval = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.nudSteps = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.nudCubes = new System.Windows.Forms.NumericUpDown();
            this.chkLight = new System.Windows.Forms.CheckBox();
            this.chkWire = new System.Windows.Forms.CheckBox();
            this.chkClear = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.nudZ = new System.Windows.Forms.NumericUpDown();
            this.nudY = new System.Windows.Forms.NumericUpDown();
            this.nudX = new System.Windows.Forms.NumericUpDown();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSpacing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBulgeTimes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinAlpha)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSpherelines)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBounceDepth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEdge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCameraz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxalpha)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBounces)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSteps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCubes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudX)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.btnChrest);
            this.panel1.Controls.Add(this.chkStopRotating);
            this.panel1.Controls.Add(this.nudCycle);
            this.panel1.Controls.Add(this.chkCycle);
            this.panel1.Controls.Add(this.chkLight3);
            this.panel1.Controls.Add(this.chkLight2);
            this.panel1.Controls.Add(this.label14);
            this.panel1.Controls.Add(this.nudSpacing);
            this.panel1.Controls.Add(this.chkUseOdd);
            this.panel1.Controls.Add(this.chkStartWholeSphere);
            this.panel1.Controls.Add(this.focusTarget);
            this.panel1.Controls.Add(this.chkBoxWholeSpheres);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.chkBoxInteractive);
            this.panel1.Controls.Add(this.btnLoadXML);
            this.panel1.Controls.Add(this.indicator);
            this.panel1.Controls.Add(this.nudBulgeTimes);
            this.panel1.Controls.Add(this.chkGrowShrink);
            this.panel1.Controls.Add(this.chkUseZ);
            this.panel1.Controls.Add(this.chkLight1);
            this.panel1.Controls.Add(this.chkLight0);
            this.panel1.Controls.Add(this.chkRotateCubes);
            this.panel1.Controls.Add(this.label13);
            this.panel1.Controls.Add(this.nudMinAlpha);
            this.panel1.Controls.Add(this.chkCull);
            this.panel1.Controls.Add(this.chkMulti);
            this.panel1.Controls.Add(this.label12);
            this.panel1.Controls.Add(this.nudSpherelines);
            this.panel1.Controls.Add(this.chkSpheres);
            this.panel1.Controls.Add(this.progress);
            this.panel1.Controls.Add(this.comboColor);
            this.panel1.Controls.Add(this.chkClearBefore);
            this.panel1.Controls.Add(this.label11);
            this.panel1.Controls.Add(this.nudBounceDepth);
            this.panel1.Controls.Add(this.chkDecrease);
            this.panel1.Controls.Add(this.btnSaveStuff);
            this.panel1.Controls.Add(this.label10);
            this.panel1.Controls.Add(this.nudEdge);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.nudCameraz);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.nudMaxalpha);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.nudBounces);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.nudInterval);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.nudSteps);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.nudCubes);
            this.panel1.Controls.Add(this.chkLight);
            this.panel1.Controls.Add(this.chkWire);
            this.panel1.Controls.Add(this.chkClear);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.nudZ);
            this.panel1.Controls.Add(this.nudY);
            this.panel1.Controls.Add(this.nudX);
            this.panel1.Cursor = System.Windows.Forms.Cursors.Default;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(214, 669);
            this.panel1.TabIndex = 0;
            // 
            // button2
            // 
            this.button2.Enabled = false;
            this.button2.Location = new System.Drawing.Point(124, 416);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 59;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // btnChrest
            // 
            this.btnChrest.Enabled = false;
            this.btnChrest.Location = new System.Drawing.Point(124, 390);
            this.btnChrest.Name = "btnChrest";
            this.btnChrest.Size = new System.Drawing.Size(75, 23);
            this.btnChrest.TabIndex = 58;
            this.btnChrest.Text = "Chrest";
            this.btnChrest.UseVisualStyleBackColor = true;
            this.btnChrest.Visible = false;
            this.btnChrest.Click += new System.EventHandler(this.btnChrest_Click);
            // 
            // chkStopRotating
            // 
            this.chkStopRotating.AccessibleDescription = "stopRotating";
            this.chkStopRotating.AutoSize = true;
            this.chkStopRotating.Location = new System.Drawing.Point(106, 203);
            this.chkStopRotating.Name = "chkStopRotating";
            this.chkStopRotating.Size = new System.Drawing.Size(90, 17);
            this.chkStopRotating.TabIndex = 57;
            this.chkStopRotating.Text = "stop rotation?";
            this.chkStopRotating.UseVisualStyleBackColor = true;
            // 
            // nudCycle
            // 
            this.nudCycle.AccessibleDescription = "cycleInterval";
            this.nudCycle.Location = new System.Drawing.Point(124, 106);
            this.nudCycle.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudCycle.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudCycle.Name = "nudCycle";
            this.nudCycle.Size = new System.Drawing.Size(48, 20);
            this.nudCycle.TabIndex = 56;
            this.nudCycle.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // chkCycle
            // 
            this.chkCycle.AccessibleDescription = "cyclethings";
            this.chkCycle.AutoSize = true;
            this.chkCycle.Location = new System.Drawing.Point(124, 90);
            this.chkCycle.Name = "chkCycle";
            this.chkCycle.Size = new System.Drawing.Size(88, 17);
            this.chkCycle.TabIndex = 55;
            this.chkCycle.Text = "cycle things?";
            this.chkCycle.UseVisualStyleBackColor = true;
            // 
            // chkLight3
            // 
            this.chkLight3.AccessibleDescription = "light3";
            this.chkLight3.AutoSize = true;
            this.chkLight3.Location = new System.Drawing.Point(124, 347);
            this.chkLight3.Name = "chkLight3";
            this.chkLight3.Size = new System.Drawing.Size(55, 17);
            this.chkLight3.TabIndex = 54;
            this.chkLight3.Text = "Light3";
            this.chkLight3.UseVisualStyleBackColor = true;
            // 
            // chkLight2
            // 
            this.chkLight2.AccessibleDescription = "light2";
            this.chkLight2.AutoSize = true;
            this.chkLight2.Location = new System.Drawing.Point(124, 324);
            this.chkLight2.Name = "chkLight2";
            this.chkLight2.Size = new System.Drawing.Size(55, 17);
            this.chkLight2.TabIndex = 53;
            this.chkLight2.Text = "Light2";
            this.chkLight2.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(156, 526);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(44, 13);
            this.label14.TabIndex = 52;
            this.label14.Text = "spacing";
            // 
            // nudSpacing
            // 
            this.nudSpacing.AccessibleDescription = "spacing";
            this.nudSpacing.Location = new System.Drawing.Point(106, 524);
            this.nudSpacing.Maximum = new decimal(new int[] { 300, 0, 0, 0 });
            this.nudSpacing.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudSpacing.Name = "nudSpacing";
            this.nudSpacing.Size = new System.Drawing.Size(44, 20);
            this.nudSpacing.TabIndex = 51;
            this.nudSpacing.Value = new decimal(new int[] { 250, 0, 0, 0 });
            // 
            // chkUseOdd
            // 
            this.chkUseOdd.AccessibleDescription = "useoddpartialspheres";
            this.chkUseOdd.AutoSize = true;
            this.chkUseOdd.Location = new System.Drawing.Point(124, 68);
            this.chkUseOdd.Name = "chkUseOdd";
            this.chkUseOdd.Size = new System.Drawing.Size(70, 17);
            this.chkUseOdd.TabIndex = 50;
            this.chkUseOdd.Text = "use odd?";
            this.chkUseOdd.UseVisualStyleBackColor = true;
            // 
            // chkStartWholeSphere
            // 
            this.chkStartWholeSphere.AccessibleDescription = "startwithwholesphere";
            this.chkStartWholeSphere.AutoSize = true;
            this.chkStartWholeSphere.Location = new System.Drawing.Point(124, 24);
            this.chkStartWholeSphere.Name = "chkStartWholeSphere";
            this.chkStartWholeSphere.Size = new System.Drawing.Size(83, 17);
            this.chkStartWholeSphere.TabIndex = 49;
            this.chkStartWholeSphere.Text = "start whole?";
            this.chkStartWholeSphere.UseVisualStyleBackColor = true;
            // 
            // focusTarget
            // 
            this.focusTarget.AutoSize = true;
            this.focusTarget.Location = new System.Drawing.Point(135, 90);
            this.focusTarget.Name = "focusTarget";
            this.focusTarget.Size = new System.Drawing.Size(0, 13);
            this.focusTarget.TabIndex = 48;
            // 
            // chkBoxWholeSpheres
            // 
            this.chkBoxWholeSpheres.AccessibleDescription = "addwholespheres";
            this.chkBoxWholeSpheres.AutoSize = true;
            this.chkBoxWholeSpheres.Location = new System.Drawing.Point(124, 45);
            this.chkBoxWholeSpheres.Name = "chkBoxWholeSpheres";
            this.chkBoxWholeSpheres.Size = new System.Drawing.Size(81, 17);
            this.chkBoxWholeSpheres.TabIndex = 47;
            this.chkBoxWholeSpheres.Text = "add whole?";
            this.chkBoxWholeSpheres.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(124, 148);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "go / stop";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // chkBoxInteractive
            // 
            this.chkBoxInteractive.AccessibleDescription = "interactive";
            this.chkBoxInteractive.AutoSize = true;
            this.chkBoxInteractive.Location = new System.Drawing.Point(124, 3);
            this.chkBoxInteractive.Name = "chkBoxInteractive";
            this.chkBoxInteractive.Size = new System.Drawing.Size(81, 17);
            this.chkBoxInteractive.TabIndex = 46;
            this.chkBoxInteractive.Text = "interactive?";
            this.chkBoxInteractive.UseVisualStyleBackColor = true;
            // 
            // btnLoadXML
            // 
            this.btnLoadXML.Location = new System.Drawing.Point(78, 643);
            this.btnLoadXML.Name = "btnLoadXML";
            this.btnLoadXML.Size = new System.Drawing.Size(72, 23);
            this.btnLoadXML.TabIndex = 45;
            this.btnLoadXML.Text = "load config";
            this.btnLoadXML.UseVisualStyleBackColor = true;
            this.btnLoadXML.Click += new System.EventHandler(this.btnLoadXML_Click);
            // 
            // indicator
            // 
            this.indicator.Location = new System.Drawing.Point(103, 29);
            this.indicator.Name = "indicator";
            this.indicator.Size = new System.Drawing.Size(15, 14);
            this.indicator.TabIndex = 44;
            // 
            // nudBulgeTimes
            // 
            this.nudBulgeTimes.AccessibleDescription = "bulgetimes";
            this.nudBulgeTimes.Location = new System.Drawing.Point(55, 619);
            this.nudBulgeTimes.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudBulgeTimes.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudBulgeTimes.Name = "nudBulgeTimes";
            this.nudBulgeTimes.Size = new System.Drawing.Size(56, 20);
            this.nudBulgeTimes.TabIndex = 43;
            this.nudBulgeTimes.Value = new decimal(new int[] { 1000, 0, 0, 0 });
            // 
            // chkGrowShrink
            // 
            this.chkGrowShrink.AccessibleDescription = "growshrink";
            this.chkGrowShrink.AutoSize = true;
            this.chkGrowShrink.Location = new System.Drawing.Point(4, 620);
            this.chkGrowShrink.Name = "chkGrowShrink";
            this.chkGrowShrink.Size = new System.Drawing.Size(52, 17);
            this.chkGrowShrink.TabIndex = 42;
            this.chkGrowShrink.Text = "bulge";
            this.chkGrowShrink.UseVisualStyleBackColor = true;
            // 
            // chkUseZ
            // 
            this.chkUseZ.AccessibleDescription = "useZbuffer";
            this.chkUseZ.AutoSize = true;
            this.chkUseZ.Location = new System.Drawing.Point(4, 370);
            this.chkUseZ.Name = "chkUseZ";
            this.chkUseZ.Size = new System.Drawing.Size(84, 17);
            this.chkUseZ.TabIndex = 41;
            this.chkUseZ.Text = "use zbuffer?";
            this.chkUseZ.UseVisualStyleBackColor = true;
            // 
            // chkLight1
            // 
            this.chkLight1.AccessibleDescription = "light1";
            this.chkLight1.AutoSize = true;
            this.chkLight1.Location = new System.Drawing.Point(124, 301);
            this.chkLight1.Name = "chkLight1";
            this.chkLight1.Size = new System.Drawing.Size(55, 17);
            this.chkLight1.TabIndex = 40;
            this.chkLight1.Text = "Light1";
            this.chkLight1.UseVisualStyleBackColor = true;
            // 
            // chkLight0
            // 
            this.chkLight0.AccessibleDescription = "light0";
            this.chkLight0.AutoSize = true;
            this.chkLight0.Location = new System.Drawing.Point(124, 278);
            this.chkLight0.Name = "chkLight0";
            this.chkLight0.Size = new System.Drawing.Size(55, 17);
            this.chkLight0.TabIndex = 39;
            this.chkLight0.Text = "Light0";
            this.chkLight0.UseVisualStyleBackColor = true;
            // 
            // chkRotateCubes
            // 
            this.chkRotateCubes.AccessibleDescription = "rotateCubes";
            this.chkRotateCubes.AutoSize = true;
            this.chkRotateCubes.Location = new System.Drawing.Point(4, 347);
            this.chkRotateCubes.Name = "chkRotateCubes";
            this.chkRotateCubes.Size = new System.Drawing.Size(90, 17);
            this.chkRotateCubes.TabIndex = 37;
            this.chkRotateCubes.Text = "rotate things?";
            this.chkRotateCubes.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(66, 447);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(49, 13);
            this.label13.TabIndex = 35;
            this.label13.Text = "minalpha";
            // 
            // nudMinAlpha
            // 
            this.nudMinAlpha.AccessibleDescription = "minalpha";
            this.nudMinAlpha.Location = new System.Drawing.Point(4, 445);
            this.nudMinAlpha.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudMinAlpha.Name = "nudMinAlpha";
            this.nudMinAlpha.Size = new System.Drawing.Size(56, 20);
            this.nudMinAlpha.TabIndex = 34;
            this.nudMinAlpha.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // chkCull
            // 
            this.chkCull.AccessibleDescription = "culling";
            this.chkCull.AutoSize = true;
            this.chkCull.Location = new System.Drawing.Point(4, 102);
            this.chkCull.Name = "chkCull";
            this.chkCull.Size = new System.Drawing.Size(48, 17);
            this.chkCull.TabIndex = 33;
            this.chkCull.Text = "cull?";
            this.chkCull.UseVisualStyleBackColor = true;
            // 
            // chkMulti
            // 
            this.chkMulti.AccessibleDescription = "multi";
            this.chkMulti.AutoSize = true;
            this.chkMulti.Checked = true;
            this.chkMulti.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMulti.Location = new System.Drawing.Point(4, 571);
            this.chkMulti.Name = "chkMulti";
            this.chkMulti.Size = new System.Drawing.Size(88, 17);
            this.chkMulti.TabIndex = 32;
            this.chkMulti.Text = "multicolored?";
            this.chkMulti.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(66, 596);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(63, 13);
            this.label12.TabIndex = 31;
            this.label12.Text = "smoothness";
            // 
            // nudSpherelines
            // 
            this.nudSpherelines.AccessibleDescription = "spherelines";
            this.nudSpherelines.Location = new System.Drawing.Point(4, 594);
            this.nudSpherelines.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudSpherelines.Name = "nudSpherelines";
            this.nudSpherelines.Size = new System.Drawing.Size(56, 20);
            this.nudSpherelines.TabIndex = 30;
            this.nudSpherelines.Value = new decimal(new int[] { 9, 0, 0, 0 });
            // 
            // chkSpheres
            // 
            this.chkSpheres.AccessibleDescription = "spheres";
            this.chkSpheres.AutoSize = true;
            this.chkSpheres.Checked = true;
            this.chkSpheres.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSpheres.Location = new System.Drawing.Point(4, 548);
            this.chkSpheres.Name = "chkSpheres";
            this.chkSpheres.Size = new System.Drawing.Size(89, 17);
            this.chkSpheres.TabIndex = 29;
            this.chkSpheres.Text = "use spheres?";
            this.chkSpheres.UseVisualStyleBackColor = true;
            // 
            // progress
            // 
            this.progress.AutoSize = true;
            this.progress.Location = new System.Drawing.Point(3, 669);
            this.progress.Name = "progress";
            this.progress.Size = new System.Drawing.Size(10, 13);
            this.progress.TabIndex = 28;
            this.progress.Text = " ";
            // 
            // comboColor
            // 
            this.comboColor.AccessibleDescription = "backgroundcolor";
            this.comboColor.FormattingEnabled = true;
            this.comboColor.Location = new System.Drawing.Point(4, 26);
            this.comboColor.Name = "comboColor";
            this.comboColor.Size = new System.Drawing.Size(98, 21);
            this.comboColor.TabIndex = 27;
            // 
            // chkClearBefore
            // 
            this.chkClearBefore.AccessibleDescription = "clearbeforedraw";
            this.chkClearBefore.AutoSize = true;
            this.chkClearBefore.Checked = true;
            this.chkClearBefore.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkClearBefore.Location = new System.Drawing.Point(4, 3);
            this.chkClearBefore.Name = "chkClearBefore";
            this.chkClearBefore.Size = new System.Drawing.Size(114, 17);
            this.chkClearBefore.TabIndex = 1;
            this.chkClearBefore.Text = "clear before draw?";
            this.chkClearBefore.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(66, 421);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(34, 13);
            this.label11.TabIndex = 26;
            this.label11.Text = "depth";
            // 
            // nudBounceDepth
            // 
            this.nudBounceDepth.AccessibleDescription = "bounceDepth";
            this.nudBounceDepth.DecimalPlaces = 2;
            this.nudBounceDepth.Location = new System.Drawing.Point(4, 419);
            this.nudBounceDepth.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudBounceDepth.Minimum = new decimal(new int[] { 1000, 0, 0, -2147483648 });
            this.nudBounceDepth.Name = "nudBounceDepth";
            this.nudBounceDepth.Size = new System.Drawing.Size(56, 20);
            this.nudBounceDepth.TabIndex = 13;
            this.nudBounceDepth.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // chkDecrease
            // 
            this.chkDecrease.AccessibleDescription = "decreasethings";
            this.chkDecrease.AutoSize = true;
            this.chkDecrease.Location = new System.Drawing.Point(4, 79);
            this.chkDecrease.Name = "chkDecrease";
            this.chkDecrease.Size = new System.Drawing.Size(107, 17);
            this.chkDecrease.TabIndex = 3;
            this.chkDecrease.Text = "decrease things?";
            this.chkDecrease.UseVisualStyleBackColor = true;
            // 
            // btnSaveStuff
            // 
            this.btnSaveStuff.Location = new System.Drawing.Point(3, 643);
            this.btnSaveStuff.Name = "btnSaveStuff";
            this.btnSaveStuff.Size = new System.Drawing.Size(72, 23);
            this.btnSaveStuff.TabIndex = 24;
            this.btnSaveStuff.Text = "save stuff";
            this.btnSaveStuff.UseVisualStyleBackColor = true;
            this.btnSaveStuff.Click += new System.EventHandler(this.btnSaveStuff_Click);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(66, 524);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(31, 13);
            this.label10.TabIndex = 23;
            this.label10.Text = "edge";
            // 
            // nudEdge
            // 
            this.nudEdge.AccessibleDescription = "cubeedgemax";
            this.nudEdge.Location = new System.Drawing.Point(4, 522);
            this.nudEdge.Maximum = new decimal(new int[] { 300, 0, 0, 0 });
            this.nudEdge.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudEdge.Name = "nudEdge";
            this.nudEdge.Size = new System.Drawing.Size(55, 20);
            this.nudEdge.TabIndex = 16;
            this.nudEdge.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(66, 498);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(50, 13);
            this.label9.TabIndex = 21;
            this.label9.Text = "camera z";
            // 
            // nudCameraz
            // 
            this.nudCameraz.AccessibleDescription = "cameraz";
            this.nudCameraz.Location = new System.Drawing.Point(4, 496);
            this.nudCameraz.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.nudCameraz.Minimum = new decimal(new int[] { 30, 0, 0, -2147483648 });
            this.nudCameraz.Name = "nudCameraz";
            this.nudCameraz.Size = new System.Drawing.Size(56, 20);
            this.nudCameraz.TabIndex = 15;
            this.nudCameraz.Value = new decimal(new int[] { 10, 0, 0, -2147483648 });
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(66, 473);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(52, 13);
            this.label8.TabIndex = 19;
            this.label8.Text = "maxalpha";
            // 
            // nudMaxalpha
            // 
            this.nudMaxalpha.AccessibleDescription = "maxalpha";
            this.nudMaxalpha.Location = new System.Drawing.Point(4, 471);
            this.nudMaxalpha.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudMaxalpha.Name = "nudMaxalpha";
            this.nudMaxalpha.Size = new System.Drawing.Size(56, 20);
            this.nudMaxalpha.TabIndex = 14;
            this.nudMaxalpha.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(66, 395);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(48, 13);
            this.label7.TabIndex = 17;
            this.label7.Text = "bounces";
            // 
            // nudBounces
            // 
            this.nudBounces.AccessibleDescription = "bounces";
            this.nudBounces.DecimalPlaces = 2;
            this.nudBounces.Location = new System.Drawing.Point(4, 393);
            this.nudBounces.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudBounces.Minimum = new decimal(new int[] { 1000, 0, 0, -2147483648 });
            this.nudBounces.Name = "nudBounces";
            this.nudBounces.Size = new System.Drawing.Size(56, 20);
            this.nudBounces.TabIndex = 12;
            this.nudBounces.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(58, 153);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(67, 13);
            this.label6.TabIndex = 15;
            this.label6.Text = "draw interval";
            // 
            // nudInterval
            // 
            this.nudInterval.AccessibleDescription = "displayinterval";
            this.nudInterval.Location = new System.Drawing.Point(4, 151);
            this.nudInterval.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudInterval.Name = "nudInterval";
            this.nudInterval.Size = new System.Drawing.Size(48, 20);
            this.nudInterval.TabIndex = 5;
            this.nudInterval.Value = new decimal(new int[] { 12, 0, 0, 0 });
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(86, 127);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(32, 13);
            this.label5.TabIndex = 13;
            this.label5.Text = "steps";
            // 
            // nudSteps
            // 
            this.nudSteps.AccessibleDescription = "steps";
            this.nudSteps.Location = new System.Drawing.Point(4, 125);
            this.nudSteps.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nudSteps.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudSteps.Name = "nudSteps";
            this.nudSteps.Size = new System.Drawing.Size(71, 20);
            this.nudSteps.TabIndex = 4;
            this.nudSteps.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(66, 55);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "things";
            // 
            // nudCubes
            // 
            this.nudCubes.AccessibleDescription = "cubes";
            this.nudCubes.Location = new System.Drawing.Point(4, 53);
            this.nudCubes.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudCubes.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudCubes.Name = "nudCubes";
            this.nudCubes.Size = new System.Drawing.Size(56, 20);
            this.nudCubes.TabIndex = 2;
            this.nudCubes.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // chkLight
            // 
            this.chkLight.AccessibleDescription = "light";
            this.chkLight.AutoSize = true;
            this.chkLight.Location = new System.Drawing.Point(4, 324);
            this.chkLight.Name = "chkLight";
            this.chkLight.Size = new System.Drawing.Size(71, 17);
            this.chkLight.TabIndex = 11;
            this.chkLight.Text = "use light?";
            this.chkLight.UseVisualStyleBackColor = true;
            // 
            // chkWire
            // 
            this.chkWire.AccessibleDescription = "wireframe";
            this.chkWire.AutoSize = true;
            this.chkWire.Location = new System.Drawing.Point(4, 301);
            this.chkWire.Name = "chkWire";
            this.chkWire.Size = new System.Drawing.Size(77, 17);
            this.chkWire.TabIndex = 10;
            this.chkWire.Text = "wireframe?";
            this.chkWire.UseVisualStyleBackColor = true;
            // 
            // chkClear
            // 
            this.chkClear.AccessibleDescription = "clear";
            this.chkClear.AutoSize = true;
            this.chkClear.Location = new System.Drawing.Point(4, 278);
            this.chkClear.Name = "chkClear";
            this.chkClear.Size = new System.Drawing.Size(84, 17);
            this.chkClear.TabIndex = 9;
            this.chkClear.Text = "clear frame?";
            this.chkClear.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(90, 254);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(12, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "z";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(90, 228);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(12, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "y";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(90, 202);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(12, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "x";
            // 
            // nudZ
            // 
            this.nudZ.AccessibleDescription = "z";
            this.nudZ.DecimalPlaces = 3;
            this.nudZ.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudZ.Location = new System.Drawing.Point(4, 252);
            this.nudZ.Maximum = new decimal(new int[] { 2000, 0, 0, 0 });
            this.nudZ.Minimum = new decimal(new int[] { 2000, 0, 0, -2147483648 });
            this.nudZ.Name = "nudZ";
            this.nudZ.Size = new System.Drawing.Size(80, 20);
            this.nudZ.TabIndex = 8;
            this.nudZ.Value = new decimal(new int[] { 12, 0, 0, 0 });
            // 
            // nudY
            // 
            this.nudY.AccessibleDescription = "y";
            this.nudY.DecimalPlaces = 3;
            this.nudY.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudY.Location = new System.Drawing.Point(4, 226);
            this.nudY.Maximum = new decimal(new int[] { 2000, 0, 0, 0 });
            this.nudY.Minimum = new decimal(new int[] { 2000, 0, 0, -2147483648 });
            this.nudY.Name = "nudY";
            this.nudY.Size = new System.Drawing.Size(80, 20);
            this.nudY.TabIndex = 7;
            this.nudY.Value = new decimal(new int[] { 12, 0, 0, 0 });
            // 
            // nudX
            // 
            this.nudX.AccessibleDescription = "x";
            this.nudX.DecimalPlaces = 3;
            this.nudX.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudX.Location = new System.Drawing.Point(4, 200);
            this.nudX.Maximum = new decimal(new int[] { 2000, 0, 0, 0 });
            this.nudX.Minimum = new decimal(new int[] { 2000, 0, 0, -2147483648 });
            this.nudX.Name = "nudX";
            this.nudX.Size = new System.Drawing.Size(80, 20);
            this.nudX.TabIndex = 6;
            this.nudX.Value = new decimal(new int[] { 12, 0, 0, 0 });
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(977, 669);
            this.Controls.Add(this.panel1);
            this.Name = "Form1";
            this.Text = "Form1";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Form1_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseClick);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSpacing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBulgeTimes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinAlpha)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSpherelines)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBounceDepth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEdge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCameraz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxalpha)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBounces)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSteps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCubes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudX)).EndInit();
            this.ResumeLayout(false);

        }


    }
}
