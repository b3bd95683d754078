using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InfoKeeper.Tests
{
    /// <summary>
    /// Runs the programs' own forms as a user would: an action runs on a thread of its own with a
    /// message loop, and each dialog that it opens is answered in turn by the next answer given.
    /// The messages of the message boxes answered are kept in Messages.
    /// </summary>
    public static class Ui
    {
        public static readonly List<string> Messages = new List<string>();
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public class Answer
        {
            public Func<Form, bool> Match;
            public Action<Form> Act;
        }

        public static void Run(Action action, params Answer[] answers)
        {
            Exception error = null, answerError = null;
            var pending = new Queue<Answer>(answers);
            var seen = new HashSet<Form>();
            var thread = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && !f.InvokeRequired);
                    if (top != null)
                        seen.Add(top);
                    // Taken off the queue before it acts, as its act may open the next dialog, and
                    // acting from the message loop, as a timer does not tick again inside its tick.
                    if (pending.Count > 0 && top != null && answerError == null && pending.Peek().Match(top))
                    {
                        Answer answer = pending.Dequeue();
                        top.BeginInvoke((Action)(() =>
                        {
                            try { answer.Act(top); }
                            catch (Exception ex) { answerError = ex; }
                        }));
                    }
                };
                timer.Start();
                try { action(); }
                catch (ThreadAbortException) { Thread.ResetAbort(); }
                catch (Exception e) { error = e; }
                timer.Stop();
                // The dialogs are disposed here, as Mono fails to finalize a closed dialog that has an owner.
                foreach (Form dialog in seen)
                    dialog.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            var watch = Stopwatch.StartNew();
            while (!thread.Join(100))
            {
                if (answerError != null || watch.Elapsed.TotalSeconds > 30)
                {
                    thread.Abort();
                    thread.Join(5000);
                    throw answerError ?? new TimeoutException("dialogs left unanswered: " + pending.Count);
                }
            }
            if (error != null)
                throw new Exception("the action failed", error);
            Assert.Empty(pending);
        }

        /// <summary>Answers a dialog of type T by doing what the user does on it.</summary>
        public static Answer On<T>(Action<T> answer) where T : Form
        {
            return new Answer { Match = f => f is T, Act = f => answer((T)f) };
        }

        /// <summary>Answers a message box with its button of that text, keeping its message.</summary>
        public static Answer Box(string button)
        {
            return new Answer
            {
                Match = f => f.GetType().Name == "MessageBoxForm",
                Act = f =>
                {
                    Messages.Add((string)Get(f, "msgbox_text"));
                    ((Button[])Get(f, "buttons")).First(b => b != null && b.Text.Replace("&", "") == button).PerformClick();
                }
            };
        }

        public static object Get(object target, string name)
        {
            Type type = target as Type ?? target.GetType();
            for (; type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Any);
                if (field != null)
                    return field.GetValue(target is Type ? null : target);
            }
            throw new MissingMemberException(name);
        }

        public static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, Any).SetValue(target, value);
        }

        public static T Get<T>(object target, string name)
        {
            return (T)Get(target, name);
        }

        /// <summary>Calls a handler or method of the programs, (sender, EventArgs) when no arguments are given.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethods(Any).First(m => m.Name == name && (args.Length == 0 || m.GetParameters().Length == args.Length));
            if (args.Length == 0 && method.GetParameters().Length == 2)
                args = new object[] { null, EventArgs.Empty };
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public static void Type(object form, string textbox, string text)
        {
            Get<Control>(form, textbox).Text = text;
        }

        public static string Temp()
        {
            string dir = Path.Combine(Path.GetTempPath(), "infokeeper-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Waits for a condition that another process makes true.</summary>
        public static bool WaitFor(Func<bool> condition, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }
    }
}
