/*
 * Runs a desktop panel for jogging a robot arm, recording its poses and replaying them over a
 * network client. Every action goes through the shared Global state: RobotOnline gates motion,
 * RobotClient performs reads and moves, Settings supplies speeds and RobotConfig the address.
 * Poses are read into a list box, reordered there, saved to or loaded from a JSON file, and any
 * selected entry can be sent back as a linear move. Motion handlers bracket each awaited move with
 * EnterRunning and ExitRunning so the controls stay locked until the move finishes. Each handler
 * logs its exceptions rather than letting them escape.
 */
using LotusAPI;
using LotusAPI.Controls;
using LotusAPI.Robotics;
using LotusAPI.Robotics.Yaskawa;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;


namespace YaskawaTest
{
    public partial class FormMain : Form
    {
        #region Initialization
        private IContainer components = null;

        /// <summary>
        /// Log sink for the whole form; the constructor registers it with Logger, so every Logger
        /// call in the handlers ends up here.
        /// </summary>
        private LogView logView1;
        /// <summary>
        /// Container for the interactive controls; EnterRunning disables it during a move, and
        /// ExitRunning enables it again.
        /// </summary>
        private Abeo.Controls.FlatPanel panelMain;
        private Abeo.Controls.FlatPanel panelJOG;
        private Abeo.Controls.Roundable.RoundButton roundButton1;
        private Abeo.Controls.Roundable.RoundButton roundButton2;
        private Abeo.Controls.FlatTheme themeButton;
        private Abeo.Controls.Roundable.RoundButton roundButton24;
        private Abeo.Controls.Roundable.RoundButton roundButton12;
        private Abeo.Controls.Roundable.RoundButton roundButton23;
        private Abeo.Controls.Roundable.RoundButton roundButton8;
        private Abeo.Controls.Roundable.RoundButton roundButton22;
        private Abeo.Controls.Roundable.RoundButton roundButton4;
        private Abeo.Controls.Roundable.RoundButton roundButton21;
        private Abeo.Controls.Roundable.RoundButton roundButton11;
        private Abeo.Controls.Roundable.RoundButton roundButton20;
        private Abeo.Controls.Roundable.RoundButton roundButton7;
        private Abeo.Controls.Roundable.RoundButton roundButton19;
        private Abeo.Controls.Roundable.RoundButton roundButton10;
        private Abeo.Controls.Roundable.RoundButton roundButton18;
        private Abeo.Controls.Roundable.RoundButton roundButton3;
        private Abeo.Controls.Roundable.RoundButton roundButton17;
        private Abeo.Controls.Roundable.RoundButton roundButton9;
        private Abeo.Controls.Roundable.RoundButton roundButton16;
        private Abeo.Controls.Roundable.RoundButton roundButton6;
        private Abeo.Controls.Roundable.RoundButton roundButton15;
        private Abeo.Controls.Roundable.RoundButton roundButton5;
        private Abeo.Controls.Roundable.RoundButton roundButton14;
        private Abeo.Controls.Roundable.RoundButton roundButton13;
        private Abeo.Controls.FlatLabel flatLabel1;
        /// <summary>
        /// Holds Global.RobotPoseItem entries, and its order is the order used when the poses are
        /// saved.
        /// </summary>
        private ListBox lbPoseList;
        private Abeo.Controls.FlatPanel flatPanel2;
        private Abeo.Controls.FlatPanel flatPanel4;
        private Panel panel1;
        private Abeo.Controls.Roundable.RoundButton btDown;
        private Abeo.Controls.Roundable.RoundButton btUp;
        private Abeo.Controls.Roundable.RoundButton btMove;
        private Abeo.Controls.FlatPanel flatPanel5;
        private Abeo.Controls.Roundable.RoundButton btClear;
        private Abeo.Controls.Roundable.RoundButton btRemove;
        private Abeo.Controls.Roundable.RoundButton btAdd;
        private Abeo.Controls.Roundable.RoundPanel roundPanel1;
        private Abeo.Controls.FlatPanel flatPanel3;
        private Abeo.Controls.Roundable.RoundButton btCrrPose;
        private Abeo.Controls.FlatLabel lblConnect;
        private Abeo.Controls.FlatButton flatButton2;
        private Abeo.Controls.FlatButton flatButton1;
        /// <summary>
        /// Read through its Checked property to decide whether double-clicking a list entry starts
        /// a move.
        /// </summary>
        private Abeo.Controls.Roundable.RoundButton chkDoubleClickMove;
        /// <summary>
        /// Blinks only while a motion is running.
        /// </summary>
        private Abeo.Controls.Roundable.RoundBlinkLabel roundBlinkLabel1;

        public FormMain()
        {
            InitializeComponent();

            // Registered after InitializeComponent because logView1 only exists once that call has
            // built the controls.
            Logger.Add(new LogViewLogger(logView1));
            Registry.SetApplicationName("WELDEFEN\\App\\YaskawaRobotController");

            Library.Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Throws rather than returning a flag, so callers inside a try block abort the whole
        /// action and the message reaches the log.
        /// </summary>
        private void AssertRobotOnline()
        {
            if (!Global.RobotOnline)
                throw new Exception("Robot OFFLINE!");
        }

        /// <summary>
        /// Returns null after logging the error when the robot is offline or the read fails, so
        /// callers only need a null check. On success the pose is also stored in
        /// Global.CurrentPose, and the caller gets what Clone returns rather than the stored
        /// object.
        /// </summary>
        private YaskawaRobotPose GetCurrentPose()
        {
            try
            {
                AssertRobotOnline();

                Global.CurrentPose = Global.RobotClient.GetCurrentPose(Global.Settings.RobotCoordinate, true);

                return Global.CurrentPose.Clone();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return null;
        }

        private void lblCurrentPose_Click(object sender, EventArgs e)
        {
            GetCurrentPose();
        }

        /// <summary>
        /// Clears RobotOnline before awaiting, so motion requests are refused until the ping
        /// succeeds. Because this is async void, callers return before the result is known and
        /// cannot catch its exceptions.
        /// </summary>
        private async void PingRobot()
        {
            Global.RobotOnline = false;

            if (await NetUtils.PingHost(Global.RobotClient.IP))
            {
                Logger.Info("Robot online");

                lblConnect.Text = "ONLINE";
                Global.RobotOnline = true;
                lblConnect.BackColor = System.Drawing.Color.FromArgb(134, 150, 0);
            }
            else
            {
                Logger.Error("Robot offline");

                lblConnect.Text = "OFFLINE";
                lblConnect.BackColor = System.Drawing.Color.FromArgb(229, 59, 39);
            }
        }

        private void lblConnect_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // IP and ping are only updated when the dialog reports acceptance; a cancelled
                // dialog leaves the client untouched.
                if (DialogUtils.ShowObjectPropertyDialog(Global.RobotConfig, "Yaskawa ip config"))
                {
                    Global.RobotClient.IP = Global.RobotConfig.IP;

                    PingRobot();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Disabling panelMain blocks a second move or list edit from starting while an awaited
        /// move is still in flight.
        /// </summary>
        private void EnterRunning()
        {
            panelMain.Enabled = false;
            roundBlinkLabel1.BlinkEnable = true;
        }

        private void ExitRunning()
        {
            panelMain.Enabled = true;
            roundBlinkLabel1.BlinkEnable = false;
        }

        /// <summary>
        /// Jogs along a translation axis in millimetres per second. The clicked button's Text
        /// selects the adjustment that Global.AdjustPose applies to the current pose. A sender that
        /// isn't a RoundButton leaves button null, and the resulting exception is logged.
        /// </summary>
        private async void btJog_Click(object sender, EventArgs e)
        {
            EnterRunning();

            try
            {
                // GetCurrentPose has logged why it gave null, so no move is sent from a stale pose.
                var crrpose = GetCurrentPose();
                if (crrpose == null)
                {
                    // The early return skips the ExitRunning at the end, so the controls are
                    // unlocked here.
                    ExitRunning();
                    return;
                }

                var button = sender as Abeo.Controls.Roundable.RoundButton;
                var targetpose = Global.AdjustPose(crrpose, button.Text);
                await Global.RobotClient.AsyncMoveL(targetpose, MotionSpeedType.MILLIMETER_PER_SECOND, Global.Settings.MoveSpeed);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            // Reached after both success and a logged exception, so the panel is always re-enabled
            // unless the null-pose path returned earlier.
            ExitRunning();
        }

        /// <summary>
        /// Same flow as btJog_Click, but the move speed is a percentage taken from PostureSpeed
        /// instead of millimetres per second.
        /// </summary>
        private async void btJogAngle_Click(object sender, EventArgs e)
        {
            EnterRunning();

            try
            {
                var crrpose = GetCurrentPose();
                if (crrpose == null)
                {
                    ExitRunning();
                    return;
                }

                var button = sender as Abeo.Controls.Roundable.RoundButton;
                var targetpose = Global.AdjustPose(crrpose, button.Text);
                await Global.RobotClient.AsyncMoveL(targetpose, MotionSpeedType.PERCENT, Global.Settings.PostureSpeed);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            ExitRunning();
        }

        private void flatLabel1_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Edits Global.Settings in place, so new speeds take effect on the next jog or
                // move without further steps.
                DialogUtils.ShowObjectPropertyDialog(Global.Settings, "Robot motion step");
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }


        #region Button Click Event

        private void btAdd_Click(object sender, EventArgs e)
        {
            try
            {
                var crrpose = GetCurrentPose();
                // A null pose means the read failed and was already logged, so nothing is added.
                if (crrpose == null)
                    return;

                lbPoseList.Items.Add(new Global.RobotPoseItem(crrpose));
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        private void btClear_Click(object sender, EventArgs e)
        {
            try
            {
                if (!DialogUtils.AskForConfirmation("Do you want to clear?"))
                    return;

                lbPoseList.Items.Clear();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        private void btRemove_Click(object sender, EventArgs e)
        {
            try
            {
                if (!DialogUtils.AskForConfirmation("Do you want to remove?"))
                    return;

                // With no selection SelectedIndex is -1; RemoveAt then throws, and the message is
                // logged after the confirmation.
                lbPoseList.Items.RemoveAt(lbPoseList.SelectedIndex);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        private void btUp_Click(object sender, EventArgs e)
        {
            try
            {
                // The item is captured before RemoveAt because removal changes the selection.
                var item = lbPoseList.SelectedItem;
                var index = lbPoseList.SelectedIndex;
                // An index of -1 (nothing selected) and 0 (already first) both leave the list
                // unchanged.
                if (index <= 0)
                    return;

                if (!DialogUtils.AskForConfirmation("Move up?"))
                    return;

                lbPoseList.Items.RemoveAt(index);
                // Example: with the item at index 2, it is removed and reinserted at 1, swapping
                // it with its former predecessor.
                lbPoseList.Items.Insert(index - 1, item);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        private void btDown_Click(object sender, EventArgs e)
        {
            try
            {
                var item = lbPoseList.SelectedItem;
                var index = lbPoseList.SelectedIndex;
                // Example: with 3 items and index 1, the item is removed, leaving 2, and inserted
                // at 2, so it becomes last; index 2 itself is rejected as already last.
                if (index < 0 || index == lbPoseList.Items.Count - 1)
                    return;

                if (!DialogUtils.AskForConfirmation("Move down?"))
                    return;

                lbPoseList.Items.RemoveAt(index);
                lbPoseList.Items.Insert(index + 1, item);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        private void btCrrPose_Click(object sender, EventArgs e)
        {
            try
            {
                // If GetCurrentPose returned null, the ToString call throws, and the catch logs
                // that instead of a pose.
                Logger.Info("Current Pose: " + GetCurrentPose().ToString());
                Logger.Debug("Status: \n" + Global.RobotClient.GetStatus(false));
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        private void btOpenPoses_Click(object sender, EventArgs e)
        {
            try
            {
                var file = DialogUtils.ShowOpenJsonFileDialog("Open robot poses");
                // An empty path is treated as a cancelled dialog.
                if (file == "")
                    return;

                var json = LotusAPI.Json.ReadFromFile(file);

                // The list is cleared before parsing, so a read failure after this point leaves it
                // empty.
                lbPoseList.Items.Clear();
                var poses = JsonUtils.Read<List<YaskawaRobotPose>>(json["YaskawaPoses"], BindingFlags.Instance | BindingFlags.Public);
                lbPoseList.Items.AddRange(poses.Select(x => new Global.RobotPoseItem(x)).ToArray());
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        private void btSavePose_Click(object sender, EventArgs e)
        {
            try
            {
                // Same empty-path cancel rule as opening.
                var file = DialogUtils.ShowSaveJsonFileDialog("Open robot poses");
                if (file == "")
                    return;

                var json = new Json();

                // The YaskawaPoses section holds each full pose, written through reflection over
                // public instance members, which is the same shape btOpenPoses_Click reads back.
                var poses = json["YaskawaPoses"];
                for (int i = 0; i < lbPoseList.Items.Count; i++)
                {
                    var pose = lbPoseList.Items[i] as Global.RobotPoseItem;
                    JsonUtils.Write(poses[i], pose.Pose, BindingFlags.Instance | BindingFlags.Public);
                }

                json["Model"] = "model.ply";
                json["PoseFormat"] = "XYZ_RxRyRz";
                var samples = json["Samples"];
                // The second pass writes a Samples section in which entry i pairs the inner Pose
                // of list item i with a file name. For example, two items give sample_0.ply and
                // sample_1.ply.
                for (int i = 0; i < lbPoseList.Items.Count; i++)
                {
                    var sample = lbPoseList.Items[i] as Global.RobotPoseItem;
                    sample.Pose.Pose.Write(samples[i]["RobotPose"]);
                    samples[i]["Sample"] = string.Format("sample_{0}.ply", i);
                }

                json.Save(file);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // If the dialog throws, Cancel stays false and the form still closes.
                if (!DialogUtils.AskForConfirmation("Do you want to close?"))
                    e.Cancel = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        #endregion


        /// <summary>
        /// Replays the selected pose as a linear move in millimetres per second. With no selection,
        /// item is null, and the resulting exception is logged. ExitRunning after the catch runs on
        /// every path.
        /// </summary>
        private async void btMove_Click(object sender, EventArgs e)
        {
            EnterRunning();
            try
            {
                AssertRobotOnline();
                var item = lbPoseList.SelectedItem as Global.RobotPoseItem;
                await Global.RobotClient.AsyncMoveL(item.Pose, MotionSpeedType.MILLIMETER_PER_SECOND, Global.Settings.MoveSpeed);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
            ExitRunning();
        }

        private void lblConnect_Click(object sender, EventArgs e)
        {

        }

        private void lbPoseList_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (!chkDoubleClickMove.Checked)
                    return;

                // btMove_Click is async void, so errors during the move are logged by its own
                // catch, not this one. Passing null sender is fine because it never reads sender.
                btMove_Click(null, null);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        private void chkDoubleClickMove_DoubleClick(object sender, EventArgs e)
        {

        }

        private void lbPoseList_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Returns early when nothing is selected, so the cast below only sees a real
                // entry.
                if (lbPoseList.SelectedItem == null)
                    return;

                var item = lbPoseList.SelectedItem as Global.RobotPoseItem;
                Logger.Debug("\nSelected pose: " + item.Pose.ToString());
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        #endregion
    }
}
