/*
 * Shows a borderless settings dialog that loads window mode, resolution, music and sound volume
 * from the Options section of one INI file, and a screenshot folder from the Client section of
 * config.ini, then writes them back. FrmSettings_Load fills the controls from those values. The
 * radio-button handlers write window mode and resolution as soon as a choice changes, while
 * frmSettings_FormClosing saves the two scroll-bar values and the folder text. Each mute check box
 * and its scroll bar keep each other in step: dragging a bar to zero checks its box, and toggling
 * a box disables the bar at 0 or re-enables it at 50. btnBrowse_Click picks the folder and stores
 * choices under the program's folder as a shortened path.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autoupdate {
    public class frmSettings : Form {
        private IContainer components;
        private GroupBox groupBox5;
        private Button btnBrowse;
        private TextBox txtScreenshot;
        private GroupBox groupBox4;
        private CheckBox muteSound;
        private HScrollBar sclSound;
        private GroupBox groupBox3;
        private HScrollBar sclMusic;
        private CheckBox muteMusic;
        private GroupBox groupBox2;
        private RadioButton btnFullScr;
        private RadioButton btnWnd;
        private GroupBox groupBox1;
        private RadioButton largeWnd;
        private RadioButton smallWnd;
        private Button btnConfirm;

        /// <summary>
        /// Holds the Options keys option_00 (window mode), option_04 (music), option_05 (sound) and
        /// option_06 (resolution); the file path comes from the application settings.
        /// </summary>
        private INIFile uiCommonIni = new INIFile (Autoupdate.Properties.Settings.Default.UiCommon);
        /// <summary>
        /// Holds only Client/CapPath, the screenshot folder, read at load and written at close.
        /// </summary>
        private INIFile configIni = new INIFile ("config.ini");

        public frmSettings () {
            InitializeComponent ();
        }

        /// <summary>
        /// Form Load sets all controls to their previous state from
        /// the ini files.
        /// </summary>
        private void FrmSettings_Load (object sender, EventArgs e) {
            string resolution = this.uiCommonIni.Read ("Options", "option_06");
            string windowMode = this.uiCommonIni.Read ("Options", "option_00");
            string musicText = this.uiCommonIni.Read ("Options", "option_04");
            string soundText = this.uiCommonIni.Read ("Options", "option_05");
            // Only "1" selects largeWnd; any other text selects smallWnd. Both radios start
            // unchecked, so exactly one assignment here changes a value and raises CheckedChanged,
            // and the shared handler writes option_06 straight back. An unexpected stored value is
            // therefore rewritten as "0" during load.
            this.largeWnd.Checked = !(this.smallWnd.Checked = (resolution != "1"));
            // Same rule for window mode: only "1" selects btnFullScr, and the resulting
            // CheckedChanged rewrites option_00 at once.
            this.btnFullScr.Checked = !(this.btnWnd.Checked = (windowMode != "1"));
            
            int musicVolume;
            if (! int.TryParse (musicText, out musicVolume)) {
                musicText = "0";
            }
            int soundVolume;
            if (! int.TryParse (soundText, out soundVolume)) {
                soundText = "0";
            }
            // A failed parse leaves the volume at 0 and its text at "0", so the bar starts at zero
            // and the mute box below gets checked. Setting Value does not raise Scroll, so the
            // scroll handlers do not run here.
            this.sclMusic.Value = musicVolume;
            this.sclSound.Value = soundVolume;
            // Checking the box raises muteMusic_CheckedChanged, which disables the bar and sets it
            // to 0. The test is on the text, so "00" parses to 0 and shows the bar at zero but
            // leaves it enabled and the box clear.
            if (musicText == "0") {
                this.muteMusic.Checked = true;
            }
            if (soundText == "0") {
                this.muteSound.Checked = true;
            }
            string screenshotFolder = this.configIni.Read ("Client", "CapPath");
            
            // An empty CapPath falls back to the folder name ScreenShot. Otherwise the stored text
            // is shown as it is, whether relative or absolute.
            if (screenshotFolder == "") {
                this.txtScreenshot.Text = "ScreenShot";
                return;
            }
            
            this.txtScreenshot.Text = screenshotFolder;
        }

        /// <summary>
        /// Wired to both smallWnd and largeWnd, so one click raises it twice: once for the radio
        /// being unchecked and once for the one being checked. Both calls test smallWnd.Checked and
        /// write the same value, "0" for 800x600 and "1" for 1024x768.
        /// </summary>
        private void smallWnd_CheckedChanged (object sender, EventArgs e) {
            if (this.smallWnd.Checked) {
                this.uiCommonIni.Write ("Options", "option_06", "0");
                return;
            }
            this.uiCommonIni.Write ("Options", "option_06", "1");
        }

        /// <summary>
        /// Shared by btnWnd and btnFullScr in the same way: it writes "0" for Window and "1" for
        /// Full screen.
        /// </summary>
        private void btnWnd_CheckedChanged (object sender, EventArgs e) {
            if (this.btnWnd.Checked) {
                this.uiCommonIni.Write ("Options", "option_00", "0");
                return;
            }
            this.uiCommonIni.Write ("Options", "option_00", "1");
        }

        /// <summary>
        /// Checking mute disables the bar and forces 0, which frmSettings_FormClosing then saves as
        /// the music volume. Unchecking restores 50, not the level before muting. Setting Value
        /// here does not raise Scroll.
        /// </summary>
        private void muteMusic_CheckedChanged (object sender, EventArgs e) {
            if (this.muteMusic.Checked) {
                this.sclMusic.Enabled = false;
                this.sclMusic.Value = 0;
                return;
            }
            this.sclMusic.Enabled = true;
            this.sclMusic.Value = 50;
        }

        /// <summary>
        /// Same rule as muteMusic_CheckedChanged for the sound bar: muted means disabled at 0, and
        /// unmuted restarts at 50.
        /// </summary>
        private void muteSound_CheckedChanged (object sender, EventArgs e) {
            if (this.muteSound.Checked) {
                this.sclSound.Enabled = false;
                this.sclSound.Value = 0;
                return;
            }
            this.sclSound.Enabled = true;
            this.sclSound.Value = 50;
        }

        /// <summary>
        /// Volumes and the screenshot folder are saved only here. Window mode and resolution are
        /// written as soon as a radio changes. btnConfirm_Click's Close also passes through this
        /// handler.
        /// </summary>
        private void frmSettings_FormClosing (object sender, FormClosingEventArgs e) {
            // Each value is saved as a plain decimal integer, the form FrmSettings_Load parses. A
            // muted bar saves "0", which reloads with its mute box checked.
            this.uiCommonIni.Write ("Options", "option_04", this.sclMusic.Value.ToString ());
            this.uiCommonIni.Write ("Options", "option_05", this.sclSound.Value.ToString ());
            // The text is saved as shown, so a path shortened by btnBrowse_Click keeps its leading
            // separator, for example \Shots.
            this.configIni.Write ("Client", "CapPath", this.txtScreenshot.Text);
        }

        private void btnBrowse_Click (object sender, EventArgs e) {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog ();
            // The dialog opens at whatever the box shows, which may be the relative name
            // ScreenShot.
            folderBrowserDialog.SelectedPath = this.txtScreenshot.Text;
            folderBrowserDialog.ShowNewFolderButton = true;
            // On any result other than OK, the text stays as it was. Nothing reaches the INI file
            // until the form closes.
            if (folderBrowserDialog.ShowDialog () == DialogResult.OK) {
                string selectedPath = folderBrowserDialog.SelectedPath;
                
                string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                // separatorIndex is the index of the last directory separator in BaseDirectory, and
                // programFolder is everything before it. With C:\Game\, separatorIndex is 7 and
                // programFolder is C:\Game.
                int separatorIndex = baseDirectory.LastIndexOf (System.IO.Path.DirectorySeparatorChar);
                string programFolder = baseDirectory.Substring (0, separatorIndex);
                this.txtScreenshot.Text = selectedPath;
                // A folder inside the program's folder is stored relative to it by dropping the
                // first separatorIndex characters. With programFolder C:\Game, C:\Game\Shots
                // becomes \Shots, and C:\Game itself becomes empty, which falls back to
                // ScreenShot. The appended separator keeps C:\GameData from matching. The ordinal
                // comparison is case-sensitive, so c:\game\Shots is kept as a full path.
                if (selectedPath == programFolder || selectedPath.StartsWith (programFolder + System.IO.Path.DirectorySeparatorChar, StringComparison.Ordinal)) {
                    this.txtScreenshot.Text = selectedPath.Substring (separatorIndex);
                    if (this.txtScreenshot.Text == "") {
                        this.txtScreenshot.Text = "ScreenShot";
                    }
                }
            }
            // Runs whether or not the dialog returned OK.
            folderBrowserDialog.Dispose ();
        }

        private void sclMusic_Scroll (object sender, ScrollEventArgs e) {
            // Scroll is raised before the bar applies e.NewValue. At 0 the handler disables the
            // bar and checks muteMusic, whose own handler repeats the disabling and zeroing.
            if (e.NewValue <= 0) {
                this.sclMusic.Enabled = false;
                this.sclMusic.Value = 0;
                this.muteMusic.Checked = true;
            }
            // Any position from 1 to Maximum - 1 re-enables the bar and clears the mute box. With
            // Maximum 109 and the default LargeChange of 10, a user can scroll to at most 109 - 10
            // + 1 = 100, so this range covers every position above zero.
            if (e.NewValue > 0 && e.NewValue < this.sclMusic.Maximum) {
                this.sclMusic.Enabled = true;
                this.sclMusic.Value = e.NewValue;
                this.muteMusic.Checked = false;
            }
        }

        /// <summary>
        /// Mirrors sclMusic_Scroll for the sound bar and muteSound. The upper bound is read from
        /// sclMusic, whose Maximum is also 109.
        /// </summary>
        private void sclSound_Scroll (object sender, ScrollEventArgs e) {
            if (e.NewValue <= 0) {
                this.sclSound.Enabled = false;
                this.sclSound.Value = 0;
                this.muteSound.Checked = true;
            }
            if (e.NewValue > 0 && e.NewValue < this.sclMusic.Maximum) {
                this.sclSound.Enabled = true;
                this.sclSound.Value = e.NewValue;
                this.muteSound.Checked = false;
            }
        }

        private void btnConfirm_Click (object sender, EventArgs e) {
            Close ();
        }

        protected override void Dispose (bool disposing) {
            // The designer container is disposed only when disposing is true, that is, on an
            // explicit Dispose rather than from a finalizer. base.Dispose runs in both cases.
            if (disposing && this.components != null) {
                this.components.Dispose ();
            }
            base.Dispose (disposing);
        }

        private void InitializeComponent () {
            // Creates every control and suspends layout on the group boxes and the form while
            // their properties are set. Layout is resumed at the end so it runs once. Event wiring
            // is done here too, and the Load and FormClosing subscriptions near the end decide
            // when FrmSettings_Load and frmSettings_FormClosing run.
            ComponentResourceManager resources = new ComponentResourceManager (typeof (frmSettings));
            this.groupBox5 = new GroupBox ();
            this.btnBrowse = new Button ();
            this.txtScreenshot = new TextBox ();
            this.groupBox4 = new GroupBox ();
            this.muteSound = new CheckBox ();
            this.sclSound = new HScrollBar ();
            this.groupBox3 = new GroupBox ();
            this.muteMusic = new CheckBox ();
            this.sclMusic = new HScrollBar ();
            this.groupBox2 = new GroupBox ();
            this.btnFullScr = new RadioButton ();
            this.btnWnd = new RadioButton ();
            this.groupBox1 = new GroupBox ();
            this.largeWnd = new RadioButton ();
            this.smallWnd = new RadioButton ();
            this.btnConfirm = new Button ();
            this.groupBox5.SuspendLayout ();
            this.groupBox4.SuspendLayout ();
            this.groupBox3.SuspendLayout ();
            this.groupBox2.SuspendLayout ();
            this.groupBox1.SuspendLayout ();
            this.SuspendLayout ();
            // 
            // groupBox5
            // 
            this.groupBox5.BackColor = Color.Transparent;
            this.groupBox5.Controls.Add (this.btnBrowse);
            this.groupBox5.Controls.Add (this.txtScreenshot);
            this.groupBox5.ForeColor = SystemColors.ButtonFace;
            this.groupBox5.Location = new Point (227, 283);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new Size (194, 56);
            this.groupBox5.TabIndex = 15;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Folder to save images";
            // 
            // btnBrowse
            // 
            this.btnBrowse.ForeColor = Color.Maroon;
            this.btnBrowse.Location = new Point (161, 18);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size (27, 23);
            this.btnBrowse.TabIndex = 10;
            this.btnBrowse.Text = "...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler (this.btnBrowse_Click);
            // 
            // txtScreenshot
            // 
            this.txtScreenshot.Location = new Point (6, 19);
            this.txtScreenshot.Name = "txtScreenshot";
            // The user cannot type a folder. The text comes only from the stored value or from
            // btnBrowse_Click.
            this.txtScreenshot.ReadOnly = true;
            this.txtScreenshot.Size = new Size (148, 20);
            this.txtScreenshot.TabIndex = 9;
            // 
            // groupBox4
            // 
            this.groupBox4.BackColor = Color.Transparent;
            this.groupBox4.Controls.Add (this.muteSound);
            this.groupBox4.Controls.Add (this.sclSound);
            this.groupBox4.ForeColor = SystemColors.ButtonFace;
            this.groupBox4.Location = new Point (227, 219);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size (194, 47);
            this.groupBox4.TabIndex = 14;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Background";
            // 
            // muteSound
            // 
            this.muteSound.AutoSize = true;
            this.muteSound.BackColor = Color.FromArgb (31, 32, 37);
            this.muteSound.Location = new Point (120, 0);
            this.muteSound.Name = "muteSound";
            this.muteSound.Size = new Size (50, 17);
            this.muteSound.TabIndex = 6;
            this.muteSound.Text = "Mute";
            this.muteSound.UseVisualStyleBackColor = false;
            this.muteSound.CheckedChanged += new EventHandler (this.muteSound_CheckedChanged);
            // 
            // sclSound
            // 
            this.sclSound.Location = new Point (3, 27);
            // With the default LargeChange of 10, a Maximum of 109 lets the user drag or page up
            // to 100.
            this.sclSound.Maximum = 109;
            this.sclSound.Name = "sclSound";
            this.sclSound.Size = new Size (189, 17);
            this.sclSound.TabIndex = 3;
            this.sclSound.TabStop = true;
            this.sclSound.Scroll += new ScrollEventHandler (this.sclSound_Scroll);
            // 
            // groupBox3
            // 
            this.groupBox3.BackColor = Color.Transparent;
            this.groupBox3.Controls.Add (this.muteMusic);
            this.groupBox3.Controls.Add (this.sclMusic);
            this.groupBox3.ForeColor = SystemColors.ButtonFace;
            this.groupBox3.Location = new Point (227, 156);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size (194, 47);
            this.groupBox3.TabIndex = 13;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Music";
            // 
            // muteMusic
            // 
            this.muteMusic.AutoSize = true;
            this.muteMusic.BackColor = Color.FromArgb (31, 32, 37);
            this.muteMusic.Location = new Point (119, 0);
            this.muteMusic.Name = "muteMusic";
            this.muteMusic.Size = new Size (71, 17);
            this.muteMusic.TabIndex = 6;
            this.muteMusic.Text = "Off Music";
            this.muteMusic.UseVisualStyleBackColor = false;
            this.muteMusic.CheckedChanged += new EventHandler (this.muteMusic_CheckedChanged);
            // 
            // sclMusic
            // 
            this.sclMusic.Location = new Point (3, 26);
            // Same range as sclSound. The 0 and 50 used by the mute handlers lie inside it.
            this.sclMusic.Maximum = 109;
            this.sclMusic.Name = "sclMusic";
            this.sclMusic.Size = new Size (189, 17);
            this.sclMusic.TabIndex = 2;
            this.sclMusic.TabStop = true;
            this.sclMusic.Scroll += new ScrollEventHandler (this.sclMusic_Scroll);
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = Color.Transparent;
            this.groupBox2.Controls.Add (this.btnFullScr);
            this.groupBox2.Controls.Add (this.btnWnd);
            this.groupBox2.ForeColor = SystemColors.ButtonFace;
            this.groupBox2.Location = new Point (227, 22);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size (194, 56);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Size";
            // 
            // btnFullScr
            // 
            this.btnFullScr.AutoSize = true;
            this.btnFullScr.Location = new Point (93, 25);
            this.btnFullScr.Name = "btnFullScr";
            this.btnFullScr.Size = new Size (76, 17);
            this.btnFullScr.TabIndex = 1;
            this.btnFullScr.Text = "Full screen";
            this.btnFullScr.UseVisualStyleBackColor = true;
            // Both window-mode radios share btnWnd_CheckedChanged, which is why one change raises
            // it twice.
            this.btnFullScr.CheckedChanged += new EventHandler (this.btnWnd_CheckedChanged);
            // 
            // btnWnd
            // 
            this.btnWnd.AutoSize = true;
            this.btnWnd.Location = new Point (6, 25);
            this.btnWnd.Name = "btnWnd";
            this.btnWnd.Size = new Size (64, 17);
            this.btnWnd.TabIndex = 0;
            this.btnWnd.Text = "Window";
            this.btnWnd.UseVisualStyleBackColor = true;
            this.btnWnd.CheckedChanged += new EventHandler (this.btnWnd_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = Color.Transparent;
            this.groupBox1.Controls.Add (this.largeWnd);
            this.groupBox1.Controls.Add (this.smallWnd);
            this.groupBox1.ForeColor = SystemColors.ButtonFace;
            this.groupBox1.Location = new Point (227, 84);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size (194, 56);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Resolution";
            // 
            // largeWnd
            // 
            this.largeWnd.AutoSize = true;
            this.largeWnd.Location = new Point (93, 25);
            this.largeWnd.Name = "largeWnd";
            this.largeWnd.Size = new Size (72, 17);
            this.largeWnd.TabIndex = 3;
            this.largeWnd.TabStop = true;
            this.largeWnd.Text = "1024x768";
            this.largeWnd.UseVisualStyleBackColor = true;
            // largeWnd is wired to smallWnd_CheckedChanged as well, so either radio changing
            // rewrites option_06.
            this.largeWnd.CheckedChanged += new EventHandler (this.smallWnd_CheckedChanged);
            // 
            // smallWnd
            // 
            this.smallWnd.AutoSize = true;
            this.smallWnd.Location = new Point (6, 25);
            this.smallWnd.Name = "smallWnd";
            this.smallWnd.Size = new Size (66, 17);
            this.smallWnd.TabIndex = 2;
            this.smallWnd.TabStop = true;
            this.smallWnd.Text = "800x600";
            this.smallWnd.UseVisualStyleBackColor = true;
            this.smallWnd.CheckedChanged += new EventHandler (this.smallWnd_CheckedChanged);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new Point (347, 345);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new Size (75, 23);
            this.btnConfirm.TabIndex = 16;
            this.btnConfirm.Text = "✔Confirm";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new EventHandler (this.btnConfirm_Click);
            // 
            // frmSettings
            // 
            this.AutoScaleDimensions = new SizeF (6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.BackgroundImage = Autoupdate.Properties.Resources.config1;
            this.ClientSize = new Size (446, 386);
            // With no control box and, below, no border, the window has no title bar. btnConfirm
            // is the visible way to close it, and closing is what saves the volumes and folder.
            this.ControlBox = false;
            this.Controls.Add (this.btnConfirm);
            this.Controls.Add (this.groupBox5);
            this.Controls.Add (this.groupBox4);
            this.Controls.Add (this.groupBox2);
            this.Controls.Add (this.groupBox1);
            this.Controls.Add (this.groupBox3);
            this.ForeColor = SystemColors.ActiveCaptionText;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = (Icon) resources.GetObject ("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            // TopMost keeps the dialog above other windows. CenterParent places it over its owner
            // when shown as a dialog.
            this.TopMost = true;
            this.FormClosing += new FormClosingEventHandler (this.frmSettings_FormClosing);
            this.Load += new EventHandler (this.FrmSettings_Load);
            this.groupBox5.ResumeLayout (false);
            this.groupBox5.PerformLayout ();
            this.groupBox4.ResumeLayout (false);
            this.groupBox4.PerformLayout ();
            this.groupBox3.ResumeLayout (false);
            this.groupBox3.PerformLayout ();
            this.groupBox2.ResumeLayout (false);
            this.groupBox2.PerformLayout ();
            this.groupBox1.ResumeLayout (false);
            this.groupBox1.PerformLayout ();
            this.ResumeLayout (false);
        }
    }
}
