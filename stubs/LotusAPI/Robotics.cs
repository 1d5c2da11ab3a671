// Stand-in for LotusAPI.Robotics: the coordinate frames, speed types and the pose.
using Newtonsoft.Json.Linq;

namespace LotusAPI.Robotics
{
    public enum RobotCoordinate { ROBOT, BASE, TOOL, USER }

    public enum MotionSpeedType { MILLIMETER_PER_SECOND, PERCENT }

    public class RobotPose
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double Rx { get; set; }
        public double Ry { get; set; }
        public double Rz { get; set; }

        /// <summary>
        /// Writes the pose as an array of six numbers in XYZ_RxRyRz order.
        /// </summary>
        public void Write(Json json)
        {
            json.Set(new JArray(X, Y, Z, Rx, Ry, Rz));
        }

        public override string ToString()
        {
            return string.Format("P:[{0},{1},{2},{3},{4},{5}]", X, Y, Z, Rx, Ry, Rz);
        }
    }
}
