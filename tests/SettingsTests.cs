/*
 * Drives frmSettings end to end. Each test writes UiCommon.ini and config.ini into a fresh
 * temporary folder that it makes current, opens the form, works its controls, and reads the files
 * back through INIFile. The current directory is shared by the whole process, so the assembly
 * attribute turns off parallel test runs. The INIFile fields hold relative paths that resolve only
 * when Read runs, after the constructor has switched folders. The browse tests rely on a timer
 * that presses the accept button of the window btnBrowse opens while PerformClick waits.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Autoupdate.Tests {
    /// <summary>
    /// Drives frmSettings as Program starts it, in a working folder that holds its two INI files.
    /// </summary>
    public class SettingsTests : IDisposable {
        private string folder = Path.Combine (Path.GetTempPath (), Path.GetRandomFileName ());
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the directory in force
        /// before the switch, and Dispose puts it back.
        /// </summary>
        private string previous = Environment.CurrentDirectory;
        /// <summary>
        /// Relative names reach the test folder because they are resolved at each Read, not here.
        /// </summary>
        private INIFile ui = new INIFile ("UiCommon.ini");
        private INIFile config = new INIFile ("config.ini");
        /// <summary>
        /// The program's folder as btnBrowse_Click finds it: BaseDirectory up to its last separator.
        /// </summary>
        private static string program = AppDomain.CurrentDomain.BaseDirectory.Substring (0, AppDomain.CurrentDomain.BaseDirectory.LastIndexOf (Path.DirectorySeparatorChar));

        public SettingsTests () {
            Directory.CreateDirectory (this.folder);
            Environment.CurrentDirectory = this.folder;
        }

        public void Dispose () {
            Environment.CurrentDirectory = this.previous;
            // The working directory is restored first, because Windows will not remove a folder
            // that is some process's current directory.
            Directory.Delete (this.folder, true);
        }

        private frmSettings Open (string options, string client) {
            // The section header is always written, so an empty argument yields a section with
            // every key missing.
            File.WriteAllText ("UiCommon.ini", "[Options]\r\n" + options);
            File.WriteAllText ("config.ini", "[Client]\r\n" + client);
            frmSettings form = new frmSettings ();
            // Show is not modal, so the test keeps control and can inspect, click and close the
            // form itself.
            form.Show ();
            return form;
        }

        private static T Find<T> (Form form, string name) where T : Control {
            // The search includes nested containers, and a name that is not found makes [0] throw
            // rather than return null.
            return (T) form.Controls.Find (name, true)[0];
        }

        private static void Scroll (ScrollBar bar, int value) {
            // OnScroll is protected, so reflection invokes it, raising the Scroll event as a
            // user's thumb drag would, which setting Value alone does not.
            typeof (ScrollBar).GetMethod ("OnScroll", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke (bar, new object[] { new ScrollEventArgs (ScrollEventType.ThumbPosition, value) });
        }

        /// <summary>
        /// Clicks "..." and presses OK in the folder browser, which opens on the folder box's text.
        /// </summary>
        private static string Browse (frmSettings form) {
            // This timer ticks on the UI thread, and the modal window keeps pumping messages, so a
            // tick can reach that window while PerformClick is still blocked.
            Timer timer = new Timer ();
            timer.Interval = 300;
            timer.Tick += (sender, e) => {
                foreach (Form open in Application.OpenForms) {
                    // The settings form and any form without an accept button are skipped, and the
                    // timer stops before the click so it cannot fire again.
                    if (open != form && open.AcceptButton != null) {
                        timer.Stop ();
                        open.AcceptButton.PerformClick ();
                        return;
                    }
                }
            };
            timer.Start ();
            Find<Button> (form, "btnBrowse").PerformClick ();
            // A timer that is still running means no such window appeared before PerformClick
            // returned.
            Assert.False (timer.Enabled);
            timer.Dispose ();
            return Find<TextBox> (form, "txtScreenshot").Text;
        }

        [Fact]
        public void OpeningShowsWhatTheIniFilesHold () {
            // Windowed mode 1, size 1, music 30 and sound 0: sound opens muted, and CapPath fills
            // the folder box as written.
            frmSettings form = this.Open ("option_00=1\r\noption_06=1\r\noption_04=30\r\noption_05=0\r\n", "CapPath=Shots\r\n");
            Assert.True (Find<RadioButton> (form, "btnFullScr").Checked);
            Assert.True (Find<RadioButton> (form, "largeWnd").Checked);
            Assert.Equal (30, Find<HScrollBar> (form, "sclMusic").Value);
            Assert.False (Find<CheckBox> (form, "muteMusic").Checked);
            Assert.True (Find<CheckBox> (form, "muteSound").Checked);
            Assert.Equal ("Shots", Find<TextBox> (form, "txtScreenshot").Text);
            form.Close ();
        }

        [Fact]
        public void UnreadableValuesOpenAsWindowSmallMutedAndScreenShot () {
            // option_00=2 and option_04=abc are unusable, option_05 and option_06 are absent, and
            // CapPath is empty.
            frmSettings form = this.Open ("option_00=2\r\noption_04=abc\r\n", "CapPath=\r\n");
            Assert.True (Find<RadioButton> (form, "btnWnd").Checked);
            Assert.True (Find<RadioButton> (form, "smallWnd").Checked);
            foreach (string name in new [] { "Music", "Sound" }) {
                Assert.True (Find<CheckBox> (form, "mute" + name).Checked);
                Assert.False (Find<HScrollBar> (form, "scl" + name).Enabled);
                Assert.Equal (0, Find<HScrollBar> (form, "scl" + name).Value);
            }
            Assert.Equal ("ScreenShot", Find<TextBox> (form, "txtScreenshot").Text);
            form.Close ();
        }

        [Theory]
        [InlineData ("btnWnd", "btnFullScr", "option_00")]
        [InlineData ("smallWnd", "largeWnd", "option_06")]
        public void CheckingARadioWritesAtOnce (string zero, string one, string key) {
            frmSettings form = this.Open ("", "");
            // Read goes straight to disk, so a 1 here means the form wrote the key before it was
            // closed.
            Find<RadioButton> (form, one).Checked = true;
            Assert.Equal ("1", this.ui.Read ("Options", key));
            Find<RadioButton> (form, zero).Checked = true;
            Assert.Equal ("0", this.ui.Read ("Options", key));
            form.Close ();
        }

        [Theory]
        [InlineData ("sclMusic", "muteMusic", "option_04")]
        [InlineData ("sclSound", "muteSound", "option_05")]
        public void VolumeIsSavedOnClose (string barName, string muteName, string key) {
            // Only the key under test starts at 30, and the other volume key is missing.
            frmSettings form = this.Open (key + "=30\r\n", "");
            HScrollBar bar = Find<HScrollBar> (form, barName);
            CheckBox mute = Find<CheckBox> (form, muteName);
            // Muting drops the bar to 0, and closing then stores that 0.
            mute.Checked = true;
            Assert.Equal (0, bar.Value);
            form.Close ();
            Assert.Equal ("0", this.ui.Read ("Options", key));

            // This reopens in the same folder, so the form starts from the 0 that was just saved.
            form = new frmSettings ();
            form.Show ();
            bar = Find<HScrollBar> (form, barName);
            mute = Find<CheckBox> (form, muteName);
            mute.Checked = false;
            Assert.True (bar.Enabled);
            // Unmuting a bar that was stored at 0 brings it to 50, not back to 0 or to the earlier
            // 30.
            Assert.Equal (50, bar.Value);
            // Scroll is used rather than setting Value, so the form sees a user scroll to 70,
            // which closing then saves.
            Scroll (bar, 70);
            form.Close ();
            Assert.Equal ("70", this.ui.Read ("Options", key));
        }

        [Theory]
        [InlineData ("sclMusic", "muteMusic")]
        [InlineData ("sclSound", "muteSound")]
        public void ScrollingToZeroMutesAndLocksTheBar (string barName, string muteName) {
            frmSettings form = this.Open ("option_04=30\r\noption_05=30\r\n", "");
            HScrollBar bar = Find<HScrollBar> (form, barName);
            // Scrolling to 0 has the same effect as checking mute: the box is checked and the bar
            // is disabled at 0.
            Scroll (bar, 0);
            Assert.True (Find<CheckBox> (form, muteName).Checked);
            Assert.False (bar.Enabled);
            Assert.Equal (0, bar.Value);
            form.Close ();
        }

        [Fact]
        public void ConfirmClosesAndSaves () {
            frmSettings form = this.Open ("option_04=30\r\noption_05=40\r\n", "");
            // Confirm disposes the form and saves the volumes as they were read, and a missing
            // CapPath is written back as ScreenShot.
            Find<Button> (form, "btnConfirm").PerformClick ();
            Assert.True (form.IsDisposed);
            Assert.Equal ("30", this.ui.Read ("Options", "option_04"));
            Assert.Equal ("40", this.ui.Read ("Options", "option_05"));
            Assert.Equal ("ScreenShot", this.config.Read ("Client", "CapPath"));
        }

        [Fact]
        public void AFolderInsideTheProgramsFolderIsStoredFromItsSeparatorOn () {
            // The folder lies inside the program folder, and CapPath holds its full path so the
            // browser opens on it.
            string shots = Directory.CreateDirectory (Path.Combine (SettingsTests.program, "Shots")).FullName;
            try {
                frmSettings form = this.Open ("", "CapPath=" + shots + "\r\n");
                // The stored path is relative to the program folder: C:\app\bin\Shots under
                // C:\app\bin becomes \Shots, keeping the separator.
                Assert.Equal (Path.DirectorySeparatorChar + "Shots", Browse (form));
                form.Close ();
                Assert.Equal (Path.DirectorySeparatorChar + "Shots", this.config.Read ("Client", "CapPath"));
            } finally {
                // Removal happens even when an assertion fails, because this folder sits beside
                // the test binaries rather than in the temp folder.
                Directory.Delete (shots);
            }
        }

        [Fact]
        public void TheProgramsFolderGivesScreenShotAndAFolderElsewhereIsStoredWhole () {
            frmSettings form = this.Open ("", "CapPath=" + SettingsTests.program + "\r\n");
            // Choosing the program folder itself stores ScreenShot.
            Assert.Equal ("ScreenShot", Browse (form));
            form.Close ();
            // The temporary test folder is outside the program folder, so its whole path is
            // expected back.
            form = this.Open ("", "CapPath=" + this.folder + "\r\n");
            Assert.Equal (this.folder, Browse (form));
            form.Close ();
            // This sibling shares the program folder's text as a prefix, as C:\app\binOld does
            // C:\app\bin, but is not inside it, so it too is stored whole.
            string sibling = Directory.CreateDirectory (SettingsTests.program + "Old").FullName;
            try {
                form = this.Open ("", "CapPath=" + sibling + "\r\n");
                Assert.Equal (sibling, Browse (form));
                form.Close ();
            } finally {
                Directory.Delete (sibling);
            }
        }
    }
}
