/*
 * Test helpers. Priv reaches Form1's private fields and methods by reflection, and ScratchFolder
 * makes a fresh temp folder, copies language_EN.ini into it and makes it the current directory
 * until disposed. Answers polls the open WinForms forms and runs queued dialog answers in order
 * while a job blocks in a dialog. Test parallelization is turned off for the assembly because
 * ScratchFolder changes the process-wide current directory.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PS2Lunch.Tests
{
    /// <summary>
    /// Reaches Form1's private members, and makes a scratch folder that the program runs in.
    /// </summary>
    static class Priv
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object o, string name)
        {
            // Only fields found on the runtime type with these flags are seen. An unknown name
            // leaves f null, so the next line throws NullReferenceException.
            FieldInfo f = o.GetType().GetField(name, All);
            return (T)f.GetValue(o);
        }

        public static void Set(object o, string name, object value)
        {
            o.GetType().GetField(name, All).SetValue(o, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            try
            {
                // GetMethod by name alone throws AmbiguousMatchException when the method is
                // overloaded.
                return o.GetType().GetMethod(name, All).Invoke(o, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the invoked method's own exception with its original stack, so a test
                // sees it rather than the reflection wrapper. The throw after it is never reached;
                // it only lets the catch block end without a return.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }

    sealed class ScratchFolder : IDisposable
    {
        public readonly string Path;
        /// <summary>
        /// A field initializer runs before the constructor body, so this holds the directory that
        /// was current before SetCurrentDirectory, and Dispose returns to it.
        /// </summary>
        readonly string before = Directory.GetCurrentDirectory();

        public ScratchFolder()
        {
            // "N" formats the Guid as 32 hex digits with no dashes, giving each test its own
            // folder.
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ps2lunch-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            string bin = System.IO.Path.GetDirectoryName(typeof(ScratchFolder).Assembly.Location);
            File.Copy(System.IO.Path.Combine(bin, "language_EN.ini"), System.IO.Path.Combine(Path, "language_EN.ini"));
            Directory.SetCurrentDirectory(Path);
        }

        public string Combine(params string[] parts)
        {
            return System.IO.Path.Combine(Path, System.IO.Path.Combine(parts));
        }

        /// <summary>
        /// A profile folder Setting/name holding setting.ini with the given Setting keys.
        /// </summary>
        public void Profile(string name, params string[] keyValues)
        {
            string dir = Combine("Setting", name);
            Directory.CreateDirectory(dir);
            string text = "[Setting]\n";
            // Takes arguments in key, value pairs; an odd trailing key is ignored. For example,
            // ("Title", "Default") writes "[Setting]\nTitle=Default\n".
            for (int i = 0; i + 1 < keyValues.Length; i += 2)
            {
                text += keyValues[i] + "=" + keyValues[i + 1] + "\n";
            }
            File.WriteAllText(System.IO.Path.Combine(dir, "setting.ini"), text);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(before);
            // Delete errors are swallowed, so a file still held open leaves the folder behind
            // without failing the test.
            try { Directory.Delete(Path, true); } catch { }
        }
    }
}

namespace PS2Lunch.Tests
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Answers the dialogs a job opens: each answer runs once on the first open form whose type
    /// name matches, in the order given (MessageBoxForm for a message box).
    /// </summary>
    sealed class Answers : IDisposable
    {
        /// <summary>
        /// Pairs of form type name and the action to run on that form, consumed in order.
        /// </summary>
        readonly Queue<KeyValuePair<string, Action<Form>>> queue = new Queue<KeyValuePair<string, Action<Form>>>();
        /// <summary>
        /// A WinForms timer ticks on the UI thread's message loop. It therefore fires while a modal
        /// dialog's own loop is running.
        /// </summary>
        readonly Timer timer = new Timer();
        public readonly List<string> Seen = new List<string>();

        public Answers Then(string formType, Action<Form> answer)
        {
            queue.Enqueue(new KeyValuePair<string, Action<Form>>(formType, answer));
            return this;
        }

        public Answers()
        {
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // Only the head of the queue is matched, and at most one answer runs per tick. A
                // visible form of another type is passed over until its answer reaches the head.
                if (queue.Count == 0) return;
                foreach (Form f in Application.OpenForms)
                {
                    if (f.GetType().Name == queue.Peek().Key && f.Visible)
                    {
                        Seen.Add(f.GetType().Name + ":" + f.Text);
                        // Posted, so that a dialog the answer opens doesn't block this timer.
                        Action<Form> answer = queue.Dequeue().Value;
                        f.BeginInvoke(answer, f);
                        return;
                    }
                }
            };
            timer.Start();
        }

        /// <summary>Ends a message box with the given result.</summary>
        public static Action<Form> Press(DialogResult result)
        {
            return f => { f.DialogResult = result; f.Close(); };
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
            // Fails the test if any queued answer never ran, meaning a dialog the test expected
            // never appeared.
            Assert.Empty(queue);
        }
    }
}
