/*
 * Holds the app's shared robot state: one robot client, an online flag, the current pose, and
 * settings objects whose properties read and write registry entries on every access, so a changed
 * value is used by the next call. AdjustPose turns a jog command into a pose offset using those
 * step settings, and RobotPoseItem gives a pose a readable text form.
 */
using LotusAPI;
using LotusAPI.Robotics;
using LotusAPI.Robotics.Yaskawa;
using System.ComponentModel;

namespace YaskawaTest
{
    public class Global
    {
        public class RobotSettings
        {
            /// <summary>
            /// Step sizes are not cached; AdjustPose reads them at each call, so a changed step
            /// applies to the next jog.
            /// </summary>
            public double TranslationSmallStep { get { return Registry.GetDoubleValue("TranslationSmallStep", 10); } set { Registry.SetValue("TranslationSmallStep", value); } }
            public double TranslationBigStep { get { return Registry.GetDoubleValue("TranslationBigStep", 100); } set { Registry.SetValue("TranslationBigStep", value); } }
            public double RotationSmallStep { get { return Registry.GetDoubleValue("RotationSmallStep", 5); } set { Registry.SetValue("RotationSmallStep", value); } }
            public double RotationBigStep { get { return Registry.GetDoubleValue("RotationBigStep", 10); } set { Registry.SetValue("RotationBigStep", value); } }
            /// <summary>
            /// The coordinate is stored as its integer enum value under the key "Coordinate" and
            /// cast back on read.
            /// </summary>
            public RobotCoordinate RobotCoordinate { get { return (RobotCoordinate)Registry.GetIntValue("Coordinate", 0); } set { Registry.SetValue("Coordinate", (int)value); } }

            [Description("Movement speed (mm/s)")]
            public double MoveSpeed { get { return Registry.GetDoubleValue("MoveSpeed", 10); } set { if (value > 100) { if (!LotusAPI.DialogUtils.AskForConfirmation("Move speed > 100 mm/s, are you sure?")) return; } Registry.SetValue("MoveSpeed", value > 200 ? 200 : value < 0.1 ? 0.1 : value); } }

            [Description("Posture speed (degree/s)")]
            public double PostureSpeed { get { return Registry.GetDoubleValue("PostureSpeed", 1); } set { if (value > 10) { if (!LotusAPI.DialogUtils.AskForConfirmation("Posture speed > 10 degree/s, are you sure?")) return; } Registry.SetValue("PostureSpeed", value > 20 ? 20 : value < 0.1 ? 0.1 : value); } }
        }

        public class RobotInfo
        {
            public string IP { get { return Registry.GetStringValue("RobotIP", "192.168.1.99"); } set { Registry.SetValue("RobotIP", value); } }
        }

        /// <summary>
        /// A doubled sign ("X++", "RZ--") moves by the big step and a single sign by the small
        /// step. For example, "Y-" with a small step of 10 lowers Y by 10. An unknown command
        /// leaves the pose unchanged.
        /// </summary>
        public static YaskawaRobotPose AdjustPose(YaskawaRobotPose pose, string cmd)
        {
            switch (cmd)
            {
                case "X--": pose.X -= Settings.TranslationBigStep; break;
                case "X-": pose.X -= Settings.TranslationSmallStep; break;
                case "X++": pose.X += Settings.TranslationBigStep; break;
                case "X+": pose.X += Settings.TranslationSmallStep; break;
                case "Y--": pose.Y -= Settings.TranslationBigStep; break;
                case "Y-": pose.Y -= Settings.TranslationSmallStep; break;
                case "Y++": pose.Y += Settings.TranslationBigStep; break;
                case "Y+": pose.Y += Settings.TranslationSmallStep; break;
                case "Z--": pose.Z -= Settings.TranslationBigStep; break;
                case "Z-": pose.Z -= Settings.TranslationSmallStep; break;
                case "Z++": pose.Z += Settings.TranslationBigStep; break;
                case "Z+": pose.Z += Settings.TranslationSmallStep; break;

                // Rotation commands use the separate rotation step sizes, not the translation
                // ones.
                case "RX--": pose.Rx -= Settings.RotationBigStep; break;
                case "RX-": pose.Rx -= Settings.RotationSmallStep; break;
                case "RX++": pose.Rx += Settings.RotationBigStep; break;
                case "RX+": pose.Rx += Settings.RotationSmallStep; break;
                case "RY--": pose.Ry -= Settings.RotationBigStep; break;
                case "RY-": pose.Ry -= Settings.RotationSmallStep; break;
                case "RY++": pose.Ry += Settings.RotationBigStep; break;
                case "RY+": pose.Ry += Settings.RotationSmallStep; break;
                case "RZ--": pose.Rz -= Settings.RotationBigStep; break;
                case "RZ-": pose.Rz -= Settings.RotationSmallStep; break;
                case "RZ++": pose.Rz += Settings.RotationBigStep; break;
                case "RZ+": pose.Rz += Settings.RotationSmallStep; break;
            }
            return pose;
        }

        public static RobotInfo RobotConfig { get; set; } = new RobotInfo();
        /// <summary>
        /// A single static client shared by everything that talks to the robot.
        /// </summary>
        public static YaskawaRobotClient RobotClient = new YaskawaRobotClient();
        public static bool RobotOnline { get; set; } = false;

        public static YaskawaRobotPose CurrentPose { get; set; } = new YaskawaRobotPose();
        public static RobotSettings Settings { get; set; } = new RobotSettings();

        public class RobotPoseItem
        {
            public YaskawaRobotPose Pose { get; set; } = new YaskawaRobotPose();

            /// <summary>
            /// Replaces the default pose made by the property initializer with the given one.
            /// </summary>
            public RobotPoseItem(YaskawaRobotPose pose)
            {
                this.Pose = pose;
            }

            public override string ToString()
            {
                // Produces text like "[coordinate] pose, A:[a7,a8,a9]", showing the three
                // auxiliary axes after the pose.
                return "[" + Pose.Coordinate + "] " + Pose.Pose.ToString() + string.Format(", A:[{0},{1},{2}]", Pose.AuxAxis7, Pose.AuxAxis8, Pose.AuxAxis9);
            }
        }
    }
}
