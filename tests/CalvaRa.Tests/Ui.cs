/*
 * The static constructor points the config home at a temp folder and starts one STA thread. Run
 * queues actions to that thread and blocks until each one ends. While an action runs, a timer
 * closes message boxes, which would otherwise wait for a user. WhenShown and WaitFor let an action
 * drive modal dialogs and pump messages, while Get and Call reach fields and methods through
 * reflection.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalvaRa.Tests
{
    /// <summary>
    /// Runs every test's window work on one STA thread, answers message boxes, and reaches
    /// private members.
    /// </summary>
    internal static class Ui
    {
        private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        static Ui()
        {
            // Keeps the tests' files (aliases, settings) out of the user's own.
            string home = Path.Combine(Path.GetTempPath(), "calvara-tests-home");
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, ".config"));
            // The thread runs queued actions in order, one at a time. It is a background thread,
            // so it does not keep the test process alive.
            Thread thread = new Thread(() => { foreach (Action action in queue.GetConsumingEnumerable()) action(); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        public static void Run(Action action)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                queue.Add(() =>
                {
                    // The timer ticks only while the action pumps messages, as in WaitFor or a
                    // modal dialog's loop, and then closes any message box so the action can go
                    // on.
                    Timer answer = new Timer { Interval = 100 };
                    answer.Tick += delegate { AnswerMessageBoxes(); };
                    answer.Start();
                    try { action(); }
                    catch (Exception ex) { error = ex; }
                    finally { answer.Dispose(); done.Set(); }
                });
                // error is set on the window thread and read here only after done is set; an
                // action that runs longer than a minute fails the test.
                Assert.True(done.Wait(TimeSpan.FromSeconds(60)), "the window work did not finish");
            }
            if (error != null)
                throw new Exception(error.Message, error);
        }

        private static void AnswerMessageBoxes()
        {
            // Copied to an array first, since closing a form changes OpenForms while it is being
            // walked.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (form.GetType().Name == "MessageBoxForm")
                {
                    form.Close();
                }
            }
        }

        /// <summary>
        /// Once a form of type T shows, runs the action on it (from the dialog's own loop).
        /// </summary>
        public static void WhenShown<T>(Action<T> action) where T : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    // Disposed before the action runs, so a dialog the action opens, whose loop
                    // keeps pumping, cannot fire this tick a second time.
                    timer.Dispose();
                    action(form);
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Pumps messages until the condition holds, or fails after the timeout.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int seconds = 15)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // The timeout is checked only while the condition is false, so a condition that
                // already holds returns at once without pumping.
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out waiting");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static T Get<T>(object target, string name)
        {
            // Walks up the base types, because GetField on a derived type does not return private
            // fields of its base classes; an unknown name gives default(T).
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(target);
            }
            return default(T);
        }

        public static object Call(object target, string name, params object[] args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                // Takes the first method with this name and argument count without checking types,
                // so among overloads with the same count, whichever reflection lists first is
                // called.
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                if (method != null)
                    return method.Invoke(target, args);
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }
    }
}
