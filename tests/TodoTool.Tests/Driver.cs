/*
 * Reflection and message-pump helpers for the FormMain tests. Start clears the static arguments
 * and the last-list and recent-list settings before building a form, because those statics outlive
 * a test; they are also why parallel test runs are turned off. Call and Get bind private members
 * by name at run time, so renaming a member only fails when a test runs. A Dialogs object must
 * exist before the call that opens a modal box, since that call does not return until an answer
 * closes the box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TodoTool.Tests {
    /// <summary>
    /// Drives the program's own forms: reaches their private members and answers the modal
    /// dialogs they show (under Mono a message box is a form holding its text in msgbox_text).
    /// </summary>
    internal static class Driver {
        const BindingFlags Flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        public static object Call(object target, string method, params object[] args) {
            // Picks the one method with this name and argument count whose every parameter accepts
            // its argument. A null argument fits any parameter, and a by-ref parameter is checked
            // against its element type. Single throws when no overload fits or more than one does.
            MethodInfo info = target.GetType().GetMethods(Flags).Single(m => m.Name == method && m.GetParameters().Length == args.Length
                && m.GetParameters().Select((p, i) => args[i] == null || (p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType).IsInstanceOfType(args[i])).All(ok => ok));
            try {
                return info.Invoke(target, args);
            } catch (TargetInvocationException e) {
                // Rethrows the invoked method's own exception, so assertions see its real type
                // instead of TargetInvocationException.
                throw e.InnerException;
            }
        }

        public static T Get<T>(object target, string field) {
            return (T)target.GetType().GetField(field, Flags).GetValue(target);
        }

        public static FormMain Start(params string[] args) {
            Program.Arguments = args;
            Properties.Settings.Default.LastLoadedTodoList = string.Empty;
            Properties.Settings.Default.RecentTodoLists = null;
            FormMain form = new FormMain();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static TodoList List(FormMain form) {
            return Get<TodoList>(form, "todoList");
        }

        public static TreeView Tree(FormMain form) {
            return Get<TreeView>(form, "treeViewTodoItems");
        }

        /// <summary>
        /// Adds an item to the list and the tree the way a paste does.
        /// </summary>
        public static TreeNode Add(FormMain form, TreeNode parent, string text, TodoItemStatus status = TodoItemStatus.Open) {
            TodoItem item = new TodoItem(List(form).CreateNewId(), text, "notes of " + text) { Status = status };
            Call(form, "DoAddNewTodoItemWithSubtree", parent, item);
            return Tree(form).SelectedNode;
        }

        public static string TempFile(string content = null) {
            // A Guid name gives each call its own path. With no content nothing is written, which
            // leaves a free name for Save.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".todo");
            if (content != null) File.WriteAllText(path, content);
            return path;
        }

        public static void Click(Form dialog, string buttonText) {
            foreach (Button button in AllControls(dialog).OfType<Button>()) {
                // Ampersands are mnemonic markers, so "&Yes" compares equal to "Yes".
                if (button.Text.Replace("&", "") == buttonText) {
                    button.PerformClick();
                    return;
                }
            }
            throw new InvalidOperationException("no button " + buttonText);
        }

        public static IEnumerable<Control> AllControls(Control parent) {
            foreach (Control control in parent.Controls) {
                yield return control;
                foreach (Control child in AllControls(control)) yield return child;
            }
        }
    }

    /// <summary>
    /// Answers, in order, the modal dialogs shown while it is alive, and records their texts.
    /// </summary>
    internal sealed class Dialogs : IDisposable {
        private readonly Queue<Action<Form>> answers;
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread's message loop, which keeps running inside
        /// a modal box's own loop. That lets the answer be given while the test's call is still
        /// blocked.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 50 };
        /// <summary>
        /// The box answered last is skipped, so one that is still closing is not answered a second
        /// time.
        /// </summary>
        private Form answered;
        public readonly List<string> Texts = new List<string>();

        public Dialogs(params Action<Form>[] answers) {
            this.answers = new Queue<Action<Form>>(answers);
            timer.Tick += Tick;
            timer.Start();
        }

        public static Action<Form> Button(string text) {
            return dialog => Driver.Click(dialog, text);
        }

        private void Tick(object sender, EventArgs e) {
            // LastOrDefault takes the most recently opened visible modal form.
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && f != answered);
            if (dialog == null || answers.Count == 0) return;
            answered = dialog;
            FieldInfo message = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            Texts.Add(message != null ? (string)message.GetValue(dialog) : dialog.Text);
            answers.Dequeue()(dialog);
        }

        public void Dispose() {
            timer.Dispose();
            // Every queued answer must have been used, so a box the code no longer shows fails the
            // test here.
            Assert.Empty(answers);
        }
    }
}
