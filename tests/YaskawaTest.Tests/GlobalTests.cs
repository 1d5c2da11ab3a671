/*
 * Checks Global's pose jogging and speed limits against the shared App fixture, whose Reply
 * delegate answers any confirmation a setting asks for.
 */
using LotusAPI.Robotics.Yaskawa;
using Xunit;

namespace YaskawaTest.Tests
{
    [Collection("App")]
    public class GlobalTests
    {
        readonly App app;

        public GlobalTests(App app) { this.app = app; }

        [Fact]
        public void AdjustPoseTakesTheBigStepForADoubledSignAndTheSmallOneForASingleSign()
        {
            // From a new pose, "Z--" moves Z by the big translation step, so Z ends at its
            // negative.
            var pose = Global.AdjustPose(new YaskawaRobotPose(), "Z--");
            Assert.Equal(-Global.Settings.TranslationBigStep, pose.Z);
            Assert.Equal(Global.Settings.RotationSmallStep, Global.AdjustPose(pose, "RY+").Ry);

            var before = pose.ToString();
            // The unrecognized axis "W" leaves the pose's text unchanged.
            Assert.Equal(before, Global.AdjustPose(pose, "W+").ToString());
        }

        [Fact]
        public void SpeedsAboveTheirLimitAskAndAreClamped()
        {
            var settings = Global.Settings;
            double move = settings.MoveSpeed, posture = settings.PostureSpeed;
            try
            {
                settings.MoveSpeed = 50;
                // Declining keeps 50; accepting clamps 250 to 200, while -1 becomes 0.1 and
                // posture 30 becomes 20.
                app.Reply = question => false;
                settings.MoveSpeed = 250;
                Assert.Equal(50, settings.MoveSpeed);
                app.Reply = question => true;
                settings.MoveSpeed = 250;
                Assert.Equal(200, settings.MoveSpeed);
                settings.MoveSpeed = -1;
                Assert.Equal(0.1, settings.MoveSpeed);
                settings.PostureSpeed = 30;
                Assert.Equal(20, settings.PostureSpeed);
            }
            finally
            {
                // Accepting again first keeps the restoring assignments from being refused.
                app.Reply = question => true;
                settings.MoveSpeed = move;
                settings.PostureSpeed = posture;
            }
        }
    }
}
