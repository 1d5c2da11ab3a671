using LotusAPI;
using LotusAPI.Controls;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Linq;
using Xunit;

namespace YaskawaTest.Tests
{
    [Collection("App")]
    public class FormMainTests
    {
        readonly App app;

        public FormMainTests(App app)
        {
            this.app = app;
            app.Reply = question => true;
            app.Connect("127.0.0.1", "ONLINE");
            app.Log.Clear();
            app.Asked.Clear();
        }

        bool Logged(LogLevel level, string text) { return app.Log.Any(l => l.Key == level && l.Value.Contains(text)); }

        [Fact]
        public void ConnectGoesOnlineAndAnEmptyIpGoesOffline()
        {
            Assert.True(Global.RobotOnline);
            Assert.Contains("Robot online", app.Ui(() => app.Find<LogView>("logView1").Text));

            app.Connect("", "OFFLINE");
            Assert.False(Global.RobotOnline);
            Assert.True(Logged(LogLevel.Error, "Robot offline"));

            // A robot name that does not resolve is offline too.
            app.Connect("127.0.0.1", "ONLINE");
            app.Log.Clear();
            app.Connect("no-such-robot.invalid", "OFFLINE");
            Assert.True(Logged(LogLevel.Error, "Robot offline"));
        }

        [Fact]
        public void JogPositionMovesByTheTranslationSteps()
        {
            var start = app.Robot;
            app.Click("X++");
            app.Click("Y-");
            Assert.Equal(start.X + Global.Settings.TranslationBigStep, app.Robot.X);
            Assert.Equal(start.Y - Global.Settings.TranslationSmallStep, app.Robot.Y);
        }

        [Fact]
        public void JogOrientationTurnsByTheRotationSteps()
        {
            var start = app.Robot;
            app.Click("RX++");
            app.Click("RZ-");
            Assert.Equal(start.Rx + Global.Settings.RotationBigStep, app.Robot.Rx);
            Assert.Equal(start.Rz - Global.Settings.RotationSmallStep, app.Robot.Rz);
        }

        [Fact]
        public void CurrentPoseLogsWhereTheRobotStandsAndItsStatus()
        {
            app.Click("⟲");
            Assert.True(Logged(LogLevel.Info, "Current Pose: " + app.Robot));
            Assert.True(Logged(LogLevel.Debug, "Status:"));
        }

        [Fact]
        public void AddAppendsTheCurrentPoseAndSelectingItLogsIt()
        {
            var before = app.Fill(1);
            app.Click("+");
            var items = app.Items();
            Assert.Equal(before.Length + 1, items.Length);
            Assert.StartsWith("[" + Global.Settings.RobotCoordinate + "] " + app.Robot.Pose, items.Last());

            app.Select(items.Length - 1);
            Assert.True(Logged(LogLevel.Debug, "Selected pose: " + app.Robot));
        }

        [Fact]
        public void RemoveTakesTheSelectedItemAndNothingWhenNoneIsSelected()
        {
            var items = app.Fill(1, 2, 3);
            app.Select(1);
            app.Click("-");
            Assert.Equal(new[] { items[0], items[2] }, app.Items());

            app.Select(-1);
            app.Click("-");
            Assert.Equal(2, app.Items().Length);
            Assert.Contains(app.Log, l => l.Key == LogLevel.Error);
        }

        [Fact]
        public void ClearEmptiesTheListOnlyWhenConfirmed()
        {
            app.Fill(1, 2);
            app.Reply = question => false;
            app.Click("x");
            Assert.Equal(2, app.Items().Length);

            app.Reply = question => true;
            app.Click("x");
            Assert.Empty(app.Items());
            Assert.Equal(new[] { "Do you want to clear?", "Do you want to clear?" }, app.Asked);
        }

        [Fact]
        public void UpAndDownSwapWithTheNeighbourButNotPastTheEnds()
        {
            var items = app.Fill(1, 2, 3);
            app.Select(1);
            app.Click("▲");
            Assert.Equal(new[] { items[1], items[0], items[2] }, app.Items());
            app.Select(1);
            app.Click("▼");
            Assert.Equal(new[] { items[1], items[2], items[0] }, app.Items());

            app.Select(0);
            app.Click("▲");
            app.Select(2);
            app.Click("▼");
            Assert.Equal(new[] { items[1], items[2], items[0] }, app.Items());
            Assert.Equal(new[] { "Move up?", "Move down?" }, app.Asked);
        }

        [Fact]
        public void MoveGoesToTheSelectedPoseAndDoubleClickOnlyWhenChecked()
        {
            app.Fill(123, 456);
            app.Select(0);
            app.Click("↪");
            Assert.Equal(123, app.Robot.X);

            app.Select(-1);
            app.Click("↪");
            Assert.Equal(123, app.Robot.X);
            Assert.Contains(app.Log, l => l.Key == LogLevel.Error);

            app.Select(1);
            app.DoubleClick(app.List);
            Assert.Equal(123, app.Robot.X);
            app.Click("DoubleClick move");
            app.DoubleClick(app.List);
            app.Click("DoubleClick move");
            Assert.Equal(456, app.Robot.X);
        }

        [Fact]
        public void SaveWritesTheSamplesAndOpenReadsTheSameListBack()
        {
            var file = Path.GetTempFileName();
            var items = app.Fill(1, 2);
            app.Reply = question => question.Contains("robot poses") ? (object)file : true;
            app.Click("💾");

            var json = JObject.Parse(File.ReadAllText(file));
            Assert.Equal(2, ((JArray)json["YaskawaPoses"]).Count);
            Assert.Equal("sample_1.ply", (string)json["Samples"][1]["Sample"]);
            Assert.Equal(new[] { 2.0, 0, 0, 0, 0, 0 }, json["Samples"][1]["RobotPose"].Select(v => (double)v));
            Assert.Equal("model.ply", (string)json["Model"]);
            Assert.Equal("XYZ_RxRyRz", (string)json["PoseFormat"]);

            app.Fill();
            app.Click("📂");
            Assert.Equal(items, app.Items());

            File.WriteAllText(file, "not json");
            app.Click("📂");
            Assert.Contains(app.Log, l => l.Key == LogLevel.Error);
            File.Delete(file);
        }

        [Fact]
        public void OfflineRefusesCurrentPoseMoveJogAndAdd()
        {
            app.Fill(789);
            app.Select(0);
            app.Connect("", "OFFLINE");
            var start = app.Robot;
            app.Click("⟲");
            app.Click("↪");
            app.Click("X++");
            app.Click("RZ-");
            app.Click("+");
            Assert.Equal(5, app.Log.Count(l => l.Key == LogLevel.Error && l.Value == "Robot OFFLINE!"));
            Assert.Equal(start.X, app.Robot.X);
            Assert.Equal(start.Rz, app.Robot.Rz);
            Assert.Single(app.Items());
        }

        [Fact]
        public void SettingsOpensTheMotionStepDialog()
        {
            app.DoubleClick(app.Find<Abeo.Controls.FlatLabel>("flatLabel1"));
            Assert.Equal(new[] { "Robot motion step" }, app.Asked);
        }

        [Fact]
        public void ClosingAsksAndDecliningKeepsTheWindowOpen()
        {
            app.Reply = question => false;
            app.Ui(() => app.Form.Close());
            Assert.Equal(new[] { "Do you want to close?" }, app.Asked);
            Assert.True(app.Ui(() => app.Form.Visible));
        }
    }
}
