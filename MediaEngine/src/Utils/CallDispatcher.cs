using System;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;
using MediaEngine.Logging;

namespace MediaEngine.Utils
{
    /// <summary>
    /// A named worker thread that runs the actions given to it one at a time, in the order they
    /// were queued. A UI dispatcher also pumps Windows Forms messages for the forms it creates.
    /// </summary>
    public class CallDispatcher
    {
        private static Logger logger = new Logger(typeof(CallDispatcher));
        private static readonly Lazy<CallDispatcher> defaultDispatcher = new Lazy<CallDispatcher>(() => new CallDispatcher("Default", false));

        /// <summary>
        /// Interval at which a UI dispatcher handles pending Windows Forms messages.
        /// </summary>
        private static readonly TimeSpan FormsPumpInterval = TimeSpan.FromMilliseconds(20);

        private Dispatcher dispatcher;

        /// <summary>
        /// The library's own dispatcher: engine replies, notifications and library timers run on it.
        /// </summary>
        public static CallDispatcher Default
        {
            get { return defaultDispatcher.Value; }
        }

        public CallDispatcher(string name, bool ui)
        {
            ManualResetEvent started = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                Logger.ThreadName = name;
                dispatcher = Dispatcher.CurrentDispatcher;
                if (ui)
                {
                    DispatcherTimer formsPump = new DispatcherTimer(DispatcherPriority.Background, dispatcher) { Interval = FormsPumpInterval };
                    formsPump.Tick += (sender, e) => Application.DoEvents();
                    formsPump.Start();
                }
                started.Set();
                // Each thread runs its own frame: Mono's Dispatcher.Run pushes one frame shared by
                // all threads, so a second dispatcher thread would fail.
                Dispatcher.PushFrame(new DispatcherFrame());
            });
            thread.Name = name;
            thread.IsBackground = true;
            if (ui)
                thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            started.WaitOne();
        }

        /// <summary>
        /// Queues the action; an exception it throws is logged and does not stop the thread.
        /// </summary>
        public void AsyncInvoke(Action action)
        {
            dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    logger.Error(e);
                }
            }));
        }

        /// <summary>
        /// Returns an unstarted timer whose ticks run on this dispatcher's thread.
        /// </summary>
        public DispatcherTimer CreateTimer(TimeSpan interval)
        {
            return new DispatcherTimer(DispatcherPriority.Normal, dispatcher) { Interval = interval };
        }
    }
}
