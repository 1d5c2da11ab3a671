// Stand-in for LotusAPI.Robotics.Yaskawa. The robot arm is a device and is not rebuilt:
// YaskawaRobotClient is a plain stand-in that makes no network traffic and keeps the pose it was last moved to.
using System.Threading.Tasks;

namespace LotusAPI.Robotics.Yaskawa
{
    public class YaskawaRobotPose
    {
        public RobotCoordinate Coordinate { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double Rx { get; set; }
        public double Ry { get; set; }
        public double Rz { get; set; }
        public double AuxAxis7 { get; set; }
        public double AuxAxis8 { get; set; }
        public double AuxAxis9 { get; set; }

        public RobotPose Pose { get { return new RobotPose { X = X, Y = Y, Z = Z, Rx = Rx, Ry = Ry, Rz = Rz }; } }

        public YaskawaRobotPose Clone() { return (YaskawaRobotPose)MemberwiseClone(); }

        public override string ToString()
        {
            return "[" + Coordinate + "] " + Pose + string.Format(", A:[{0},{1},{2}]", AuxAxis7, AuxAxis8, AuxAxis9);
        }
    }

    /// <summary>
    /// Device stand-in: it starts at a home pose of zeros, and each move ends after a short while
    /// with the robot standing at the target.
    /// </summary>
    public class YaskawaRobotClient
    {
        YaskawaRobotPose pose = new YaskawaRobotPose();
        bool moving;

        public string IP { get; set; }

        /// <summary>
        /// A new pose on each call, in the frame asked for (the stand-in makes no frame transform).
        /// </summary>
        public YaskawaRobotPose GetCurrentPose(RobotCoordinate coordinate, bool refresh)
        {
            var current = pose.Clone();
            current.Coordinate = coordinate;
            return current;
        }

        public async Task AsyncMoveL(YaskawaRobotPose target, MotionSpeedType speedType, double speed)
        {
            moving = true;
            await Task.Delay(500);
            pose = target.Clone();
            moving = false;
        }

        public string GetStatus(bool refresh)
        {
            return string.Format("IP: {0}\nMoving: {1}\nPose: {2}", IP, moving, pose);
        }
    }
}
