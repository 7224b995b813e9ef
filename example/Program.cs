/*
 * Builds a demo window whose buttons each call one Common helper and report its return value in a
 * message box. A second form is hosted inside the lower panel. The caption is set before any
 * handler runs, so every one-argument message box shows the window title. The folder captured here
 * is the start location for all three path pickers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dravebex.Example
{
    /// <summary>
    /// 示例主窗体：每个按钮调用 Common 的一个功能，并用消息框报告返回的结果
    /// </summary>
    public class MainForm : Form
    {
        public MainForm()
        {
            Text = "Dravebex 示例";
            ClientSize = new Size(480, 300);
            // 设置一次默认标题，之后单参数的消息框都使用它
            new Common.Dialog().Caption = Text;

            string folder = Environment.CurrentDirectory;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            // No cancel branch is needed here: on cancel the call returns the starting folder, and
            // that folder is what the message then shows.
            AddButton(buttons, "打开文件", () => Common.Dialog.Info("返回：" + Common.GetOpenFilePath(folder, "所有文件|*.*", 1)));
            AddButton(buttons, "保存文件", () =>
            {
                string path = Common.GetSaveFilePath(folder, "新文件.txt", "文本文件|*.txt", 1);
                // An empty string is the save picker's cancel result, which is why it gets a
                // warning instead of a path.
                if (path == "")
                    Common.Dialog.Warning("已取消保存");
                else
                    Common.Dialog.Info("返回：" + path);
            });
            AddButton(buttons, "选择文件夹", () => Common.Dialog.Info("返回：" + Common.GetFolderPath(folder, "请选择文件夹")));
            AddButton(buttons, "询问", () => Common.Dialog.Info("回答：" + Common.Dialog.Question("继续吗？")));

            Panel panel = new Panel { Dock = DockStyle.Fill, BorderStyle = BorderStyle.Fixed3D };
            // Docking is laid out from the end of the collection, so the Top button row, added
            // last, takes its strip first and the Fill panel gets the remainder; adding them in
            // the other order would let the panel cover the buttons.
            Controls.Add(panel);
            Controls.Add(buttons);
            Form embedded = new Form { BackColor = Color.LightYellow };
            embedded.Controls.Add(new Label { Text = "这个窗体由 Common.AddFormToPanel 嵌入到 Panel 中", AutoSize = true, Location = new Point(12, 12) });
            Common.AddFormToPanel(panel, embedded);
        }

        private static void AddButton(Control parent, string text, Action click)
        {
            Button button = new Button { Text = text, AutoSize = true };
            // The handler ignores sender and event arguments and only runs the supplied action.
            button.Click += (sender, e) => click();
            parent.Controls.Add(button);
        }

        /// <summary>
        /// Windows Forms and its common file and folder dialogs need the main thread to be
        /// single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
