/*
 * Tests drive Common the way a user would, by answering the real dialogs it opens. Answer starts a
 * UI timer and then makes the blocking call. The modal dialog's own message loop keeps the timer
 * ticking, so the newest modal form can be found and handled by a callback. Box reads a message
 * box's icon type and text through private fields. The Controls, Click, Type and Choose helpers
 * locate widgets by walking the control tree. Each test instance works in its own temporary
 * directory, which is created in the constructor and removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Dravebex.Tests
{
    /// <summary>
    /// 像用户一样回答 Mono 的对话框来测试 Common；同一个类中的测试依次运行，Mono 的窗体只要一个 UI 线程。
    /// </summary>
    public class CommonTests : IDisposable
    {
        private const string Filter = "Text|*.txt";
        /// <summary>
        /// A GUID in "N" format gives 32 hex digits without hyphens. Each instance therefore gets a
        /// distinct folder name.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "dravebex-" + Guid.NewGuid().ToString("N"));

        public CommonTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // The delete is recursive, so files and folders the tests made, such as a.txt and sub,
            // go with it.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void GetOpenFilePath_ReturnsTheChosenFile_OrTheInitialDirectoryOnCancel()
        {
            File.WriteAllText(Path.Combine(dir, "a.txt"), "");
            Assert.Equal(Path.Combine(dir, "a.txt"), Answer(() => Common.GetOpenFilePath(dir, Filter, 1), dialog => Type(dialog, "a.txt", "Open")));
            // Cancelling the open dialog yields the initial directory, not an empty string.
            Assert.Equal(dir, Answer(() => Common.GetOpenFilePath(dir, Filter, 1), dialog => Click(dialog, "Cancel")));
        }

        [Fact]
        public void GetSaveFilePath_ReturnsTheProposedOrTypedNameInTheInitialDirectory_OrEmptyOnCancel()
        {
            // Clicking Save without typing keeps the proposed name and joins it to the initial
            // directory.
            Assert.Equal(Path.Combine(dir, "b.txt"), Answer(() => Common.GetSaveFilePath(dir, "b.txt", Filter, 1), dialog => Click(dialog, "Save")));
            Assert.Equal(Path.Combine(dir, "c.txt"), Answer(() => Common.GetSaveFilePath(dir, "b.txt", Filter, 1), dialog => Type(dialog, "c.txt", "Save")));
            Assert.Equal("", Answer(() => Common.GetSaveFilePath(dir, "b.txt", Filter, 1), dialog => Click(dialog, "Cancel")));
        }

        [Fact]
        public void GetFolderPath_ShowsTheDescription_ReturnsTheChosenFolder_OrThePathPassedInOnCancel()
        {
            // FullName is used so the expected path is in the same absolute form the folder dialog
            // returns.
            string sub = Directory.CreateDirectory(Path.Combine(dir, "sub")).FullName;
            string description = null;
            Assert.Equal(sub, Answer(() => Common.GetFolderPath(dir, "请选择目录"), dialog =>
            {
                // The label text is captured inside the callback because the dialog is gone once
                // the call returns; Single also checks that there is exactly one label.
                description = Controls<Label>(dialog).Single().Text;
                Choose(dialog, sub, "OK");
            }));
            Assert.Contains("请选择目录", description);
            // Cancel returns the path passed in even though sub was selected first.
            Assert.Equal(dir, Answer(() => Common.GetFolderPath(dir, ""), dialog => Choose(dialog, sub, "Cancel")));
        }

        [Fact]
        public void AddFormToPanel_ShowsTheFormBorderlessInsideThePanel_FillingItAsItResizes()
        {
            using (Form host = new Form())
            using (Panel panel = new Panel { Size = new Size(200, 100) })
            using (Form form = new Form())
            {
                host.Controls.Add(panel);
                // Showing the host matters because a control reports Visible as false while any
                // parent is hidden, which would fail the Visible check.
                host.Show();
                Common.AddFormToPanel(panel, form);
                Assert.Same(panel, form.Parent);
                Assert.False(form.TopLevel);
                Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
                Assert.True(form.Visible);
                Assert.Equal(panel.ClientSize, form.Size);
                // Growing the panel checks that the form keeps following its client size after the
                // first layout.
                panel.Size = new Size(320, 240);
                Assert.Equal(panel.ClientSize, form.Size);
            }
        }

        [Fact]
        public void WarningErrorAndInfo_ShowTheirMessageUnderTheGivenTitle()
        {
            Assert.Equal("Warning|msg|title", Box(() => Common.Dialog.Warning("msg", "title"), "OK"));
            Assert.Equal("Error|msg|title", Box(() => Common.Dialog.Error("msg", "title"), "OK"));
            Assert.Equal("Information|msg|title", Box(() => Common.Dialog.Info("msg", "title"), "OK"));
        }

        [Fact]
        public void OneArgumentForms_UseTheDefaultTitle_ThenTheCaptionSetOnAnyDialog()
        {
            // This instance is made outside the try so the finally can restore the shared caption
            // through it. Later tests expect the default title, so leaving "Example" in place
            // would break them.
            Common.Dialog dialog = new Common.Dialog();
            Assert.Equal("Warning|msg|系统提示", Box(() => Common.Dialog.Warning("msg"), "OK"));
            try
            {
                new Common.Dialog().Caption = "Example";
                Assert.Equal("Warning|msg|Example", Box(() => Common.Dialog.Warning("msg"), "OK"));
                Assert.Equal("Error|msg|Example", Box(() => Common.Dialog.Error("msg"), "OK"));
                Assert.Equal("Information|msg|Example", Box(() => Common.Dialog.Info("msg"), "OK"));
                // A question box has Yes and No buttons rather than OK, so Yes is clicked to close
                // it.
                Assert.Equal("Question|msg|Example", Box(() => Common.Dialog.Question("msg"), "Yes"));
            }
            finally
            {
                dialog.Caption = "系统提示";
            }
        }

        [Fact]
        public void Question_ReturnsTheButtonClicked()
        {
            // None marks "not yet set"; the lambdas overwrite it with the clicked button.
            DialogResult result = DialogResult.None;
            Assert.Equal("Question|msg|title", Box(() => result = Common.Dialog.Question("msg", "title"), "Yes"));
            Assert.Equal(DialogResult.Yes, result);
            Box(() => result = Common.Dialog.Question("msg", "title"), "No");
            Assert.Equal(DialogResult.No, result);
        }

        /// <summary>
        /// 调用 call，并在它打开的对话框出现后交给 answer 回答
        /// </summary>
        private static T Answer<T>(Func<T> call, Action<Form> answer)
        {
            Exception failure = null;
            // This Windows Forms timer runs its ticks on the UI thread, polling every 50 ms until
            // a modal form exists.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    // The last modal form in the open list is taken as the dialog that the call
                    // just opened.
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal);
                    if (dialog == null)
                        return;
                    // The timer is stopped before answering so that a further tick cannot answer
                    // the same dialog again.
                    timer.Stop();
                    try
                    {
                        answer(dialog);
                    }
                    catch (Exception ex)
                    {
                        // 回答不了就关掉对话框，让测试失败而不是挂起
                        failure = ex;
                        dialog.Close();
                    }
                };
                timer.Start();
                T result = call();
                // The failure is rethrown only after the call has returned, because the callback
                // runs inside the call's modal loop.
                if (failure != null)
                    throw failure;
                return result;
            }
        }

        /// <summary>
        /// 点击消息框的按钮，返回它的 "图标类型|内容|标题"；Mono 只把类型和内容存在私有字段中
        /// </summary>
        private static string Box(Action show, string button)
        {
            string seen = null;
            // Answer needs a result type, so the action is wrapped to return a dummy 0.
            Answer(() => { show(); return 0; }, box =>
            {
                // For example, Warning("msg", "title") gives "Warning|msg|title".
                seen = Field(box, "alert_type") + "|" + Field(box, "msgbox_text") + "|" + box.Text;
                Click(box, button);
            });
            return seen;
        }

        private static object Field(Form box, string name)
        {
            // If the field is not present, GetValue is called on null and throws. Inside Box that
            // happens in the answer callback, so the dialog is closed and the test fails instead
            // of hanging.
            return box.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }

        private static IEnumerable<T> Controls<T>(Control parent)
        {
            // The walk is depth-first, yielding each control before its descendants, so results
            // follow the order of the Controls collections.
            foreach (Control child in parent.Controls)
            {
                if (child is T found)
                    yield return found;
                foreach (T inner in Controls<T>(child))
                    yield return inner;
            }
        }

        private static void Click(Form dialog, string text)
        {
            Controls<Button>(dialog).First(button => button.Text == text).PerformClick();
        }

        /// <summary>
        /// 在文件对话框的“File name:”中输入 name，再点击按钮
        /// </summary>
        private static void Type(Form dialog, string name, string button)
        {
            // The index depends on that traversal order: the file-name box is the second ComboBox
            // found.
            Controls<ComboBox>(dialog).ElementAt(1).Text = name;
            Click(dialog, button);
        }

        /// <summary>
        /// 在目录树中从“My Computer”展开到 path，选中它，再点击按钮
        /// </summary>
        private static void Choose(Form dialog, string path, string button)
        {
            TreeView tree = Controls<TreeView>(dialog).Single();
            tree.Nodes[0].Expand();
            // The tree is expanded from the root node's "My Computer" child.
            TreeNode node = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "My Computer");
            Stack<string> steps = new Stack<string>();
            // Pushing each ancestor and then enumerating the stack yields the root first. For
            // /tmp/x/sub the steps are "/", "/tmp", "/tmp/x" and "/tmp/x/sub".
            for (DirectoryInfo folder = new DirectoryInfo(path); folder != null; folder = folder.Parent)
                steps.Push(folder.FullName);
            foreach (string step in steps)
            {
                node.Expand();
                // Nodes are matched by their Tag against the full path; Equals is false for a null
                // or non-string Tag, so such nodes are skipped.
                node = node.Nodes.Cast<TreeNode>().First(n => step.Equals(n.Tag));
            }
            tree.SelectedNode = node;
            Click(dialog, button);
        }
    }
}
