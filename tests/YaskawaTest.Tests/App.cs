using LotusAPI;
using LotusAPI.Robotics.Yaskawa;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace YaskawaTest.Tests
{
    /// <summary>
    /// Runs one FormMain on its own UI thread, as Program.Main does, and drives it as a user would:
    /// clicks reach the designer's handlers, dialogs are answered through DialogUtils.Answer.
    /// </summary>
    public sealed class App : IDisposable, ILogger
    {
        public readonly List<KeyValuePair<LogLevel, string>> Log = new List<KeyValuePair<LogLevel, string>>();
        public Func<string, object> Reply = question => true;
        public readonly List<string> Asked = new List<string>();
        public FormMain Form;
        readonly string ip;

        public App()
        {
            var shown = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                Form = new FormMain();
                Form.Shown += (s, e) => shown.Set();
                Application.Run(Form);
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(shown.Wait(20000), "the main window did not show");
            ip = Global.RobotConfig.IP;
            Logger.Add(this);
            DialogUtils.Answer = question => { Asked.Add(question); return Reply(question); };
        }

        public void Write(LogLevel level, string message) { Log.Add(new KeyValuePair<LogLevel, string>(level, message)); }

        public T Ui<T>(Func<T> func) { return (T)Form.Invoke(func); }

        public void Ui(Action action) { Form.Invoke(action); }

        public T Find<T>(string name) where T : Control { return (T)Form.Controls.Find(name, true).Single(); }

        public ListBox List { get { return Find<ListBox>("lbPoseList"); } }

        /// <summary>
        /// The control of that caption, clicked as a user does, then waited for until any motion it started is over.
        /// </summary>
        public void Click(string caption)
        {
            Raise(Ui(() => All(Form).Single(c => c.Text == caption)), "OnClick");
        }

        public void DoubleClick(Control control) { Raise(control, "OnDoubleClick"); }

        void Raise(Control control, string method)
        {
            Ui(() => typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty }));
            WaitFor(() => Find<Control>("panelMain").Enabled);
        }

        static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        public void WaitFor(Func<bool> condition)
        {
            var end = DateTime.Now.AddSeconds(10);
            while (!Ui(condition))
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Sets the robot's IP through the connection dialog (double-click on the state label) and waits for the ping.
        /// </summary>
        public void Connect(string ip, string expected)
        {
            Global.RobotConfig.IP = ip;
            int logged = Log.Count;
            DoubleClick(Find<Control>("lblConnect"));
            WaitFor(() => Log.Skip(logged).Any(l => l.Value.StartsWith("Robot o")));
            Assert.Equal(expected, Ui(() => Find<Control>("lblConnect").Text));
        }

        public YaskawaRobotPose Robot { get { return Global.RobotClient.GetCurrentPose(Global.Settings.RobotCoordinate, true); } }

        /// <summary>
        /// Empties the list and fills it with poses whose X is each of xs.
        /// </summary>
        public string[] Fill(params double[] xs)
        {
            return Ui(() =>
            {
                List.Items.Clear();
                foreach (var x in xs)
                    List.Items.Add(new Global.RobotPoseItem(new YaskawaRobotPose { X = x }));
                return Items();
            });
        }

        public string[] Items() { return Ui(() => List.Items.Cast<object>().Select(i => i.ToString()).ToArray()); }

        public void Select(int index) { Ui(() => { List.SelectedIndex = index; }); }

        public void Dispose()
        {
            Reply = question => true;
            Ui(() => Form.Close());
            Global.RobotConfig.IP = ip;
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<App> { }
}
