/*
 * Static WinForms helpers: modal pickers for opening a file, saving a file and choosing a folder,
 * a helper that embeds a form inside a panel, and a nested Dialog class that wraps MessageBox.
 * Each picker builds a new dialog, shows it modally and reads the chosen path only when the user
 * confirms with OK. On cancel the pickers behave differently: the open and folder pickers give
 * back their starting path, while the save picker gives back an empty string. The Dialog overloads
 * without a caption call the two-argument versions with one static caption that every Dialog call
 * shares.
 */
namespace Dravebex
{
    public class Common
    {
        #region 选择打开文件路径
        /// <summary>
        /// 选择要打开的文件路径
        /// </summary>
        /// <param name="initialDirectory">默认目录</param>
        /// <param name="filter">筛选</param>
        /// <param name="filterIndex">默认筛选</param>
        /// <returns>选择的文件名</returns>
        public static string GetOpenFilePath(string initialDirectory, string filter, int filterIndex)
        {
            // Starts as the initial directory so that cancelling returns that directory rather
            // than an empty string; for example, cancelling with "C:\data" returns "C:\data", so a
            // caller cannot tell a cancel from a pick by checking for emptiness.
            string result = initialDirectory;
            System.Windows.Forms.OpenFileDialog open_dialog = new System.Windows.Forms.OpenFileDialog();
            open_dialog.Title = "请选择对应的程序！";
            open_dialog.InitialDirectory = initialDirectory;
            open_dialog.Filter = filter;
            open_dialog.FilterIndex = filterIndex;
            // With RestoreDirectory set, the process's current directory is put back after the
            // dialog closes, so relative paths used elsewhere resolve as they did before.
            open_dialog.RestoreDirectory = true;

            if (open_dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                result = open_dialog.FileName;                
            }
            return result;
        }

        /// <summary>
        /// 选择要保存的文件路径
        /// </summary>
        /// <param name="initialDirectory">默认目录</param>
        /// <param name="fileName">默认文件名</param>
        /// <param name="filter">筛选器 </param>
        /// <param name="filterIndex">默认筛选器</param>
        public static string GetSaveFilePath(string initialDirectory,string fileName, string filter, int filterIndex)
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            // An empty directory is not assigned, which leaves the dialog to pick its own starting
            // folder.
            if (initialDirectory != "")
                saveFileDialog1.InitialDirectory = initialDirectory;
            saveFileDialog1.Filter = filter;
            saveFileDialog1.FilterIndex = filterIndex;
            saveFileDialog1.RestoreDirectory = true;
            // Pre-fills the name box; the user may still change the name or the folder.
            saveFileDialog1.FileName = fileName;
            if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return saveFileDialog1.FileName;
            }
            else
                return "";
        }
        #endregion

        #region 选择文件夹路径
        /// <summary>
        /// 打开文件夹目录选择对话框
        /// </summary>
        /// <param name="fpath">打开时默认显示的路径</param>
        /// <param name="desc">提示信息</param>
        /// <returns>目录路径</returns>
        public static string GetFolderPath(string fpath,string desc)
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            if (desc != "")
                folderBrowserDialog1.Description = "\r\n" + desc;
            folderBrowserDialog1.ShowNewFolderButton = true;
            folderBrowserDialog1.SelectedPath = fpath;
            if (folderBrowserDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Only an OK result overwrites fpath, so cancelling returns the path that was
                // passed in.
                fpath = folderBrowserDialog1.SelectedPath;
            }
            return fpath;
        }
        #endregion

        #region 往Panel中添加窗体
        /// <summary>
        /// 往Panel中添加窗体显示
        /// </summary>
        /// <param name="panel">Panel</param>
        /// <param name="form">添加的Form</param>
        public static void AddFormToPanel(System.Windows.Forms.Panel panel, System.Windows.Forms.Form form)
        {
            // A form must stop being top-level before it can be added to another control's
            // Controls collection; adding a top-level form throws an ArgumentException.
            form.TopLevel = false;
            form.Dock = System.Windows.Forms.DockStyle.Fill;
            // Docking and removing the border make the form fill the panel like a plain child
            // control without its own title bar.
            form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            panel.Controls.Add(form);
            // The embedded form stays hidden until Show is called, even after it is added to the
            // panel.
            form.Show();
        }
        #endregion

        #region 消息框
        /// <summary>
        /// 消息框
        /// </summary>
        public class Dialog
        {
            /// <summary>
            /// 对话框标题
            /// </summary>
            private static string caption = "系统提示";

            /// <summary>
            /// 设置对话框标题
            /// </summary>
            public string Caption
            {
                get { return caption; }
                // The setter writes the static field, so setting Caption on any Dialog instance
                // changes the default title used by every later call to the one-argument
                // overloads.
                set { caption = value; }
            }
            
            #region 警告
            /// <summary>
            /// 警告
            /// </summary>
            /// <param name="msg">消息内容</param>
            /// <param name="caption">窗口标题</param>
            public static void Warning(string msg, string caption)
            {
                // Exclamation shows the warning icon with a single OK button, and the result is
                // discarded.
                System.Windows.Forms.MessageBox.Show(msg, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            #endregion

            #region 警告（默认标题）
            /// <summary>
            /// 警告(使用默认标题)
            /// </summary>
            /// <param name="msg">消息内容</param>
            public static void Warning(string msg)
            {

                // Uses the shared static caption, which is "系统提示" unless Caption has been set.
                Warning(msg, caption);
            }
            #endregion

            #region 错误
            /// <summary>
            /// 错误
            /// </summary>
            /// <param name="msg">消息内容</param>
            /// <param name="caption">窗体标题</param>
            public static void Error(string msg, string caption)
            {
                // Hand shows the error (stop) icon.
                System.Windows.Forms.MessageBox.Show(msg, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
            #endregion

            #region 错误（默认标题）
            /// <summary>
            /// 错误(使用默认标题)
            /// </summary>
            /// <param name="msg">消息内容</param>
            public static void Error(string msg)
            {

                Error(msg, caption);
            }
            #endregion

            #region 信息
            /// <summary>
            /// 信息
            /// </summary>
            /// <param name="msg">消息内容</param>
            /// <param name="caption">窗体标题</param>
            public static void Info(string msg, string caption)
            {
                // Asterisk shows the information icon.
                System.Windows.Forms.MessageBox.Show(msg, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
            #endregion

            #region 信息（默认标题）
            /// <summary>
            /// 信息(使用默认标题)
            /// </summary>
            /// <param name="msg">消息内容</param>
            public static void Info(string msg)
            {
                Info(msg, caption);
            }
            #endregion

            #region 询问
            /// <summary>
            /// 询问
            /// </summary>
            /// <param name="msg">消息内容</param>
            /// <param name="caption">窗体标题</param>
            /// <returns>DialogResult</returns>
            public static System.Windows.Forms.DialogResult Question(string msg, string caption)
            {
                // With YesNo buttons the returned result is DialogResult.Yes or DialogResult.No,
                // so callers compare it against one of these.
                return System.Windows.Forms.MessageBox.Show(msg, caption, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
            }
            #endregion

            #region 询问（默认标题）
            /// <summary>
            /// 询问(使用默认标题)
            /// </summary>
            /// <param name="msg">消息内容</param>
            /// <returns>DialogResult</returns>
            public static System.Windows.Forms.DialogResult Question(string msg)
            {
                // Uses the same shared caption as the other one-argument overloads.
                return Question(msg, caption);
            }
            #endregion
        }
        #endregion
    }
}
