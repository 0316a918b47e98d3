/*
 * Builds the main window and routes its actions to the job selected in the tree. The tree shows
 * Solution.Jobs, and the module list shows the selected job's modules. The module types on offer
 * are found by reflection. Every action asks for SelectedJob, which looks up the selected node's
 * text, so images, modules and runs all go to that job. Toolbar actions are wrapped so that an
 * exception becomes a red message and a logged error. The constructor creates the UI_DataCode
 * dialog and a first job before it marks the main window as started.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using HalconDotNet;
using ViewWindow.Model;

namespace ZenviNo
{
    /// <summary>
    /// The main window: jobs, the selected job's modules, the module list, the image window and
    /// the output list.
    /// </summary>
    public class UI_Tool : Form
    {
        /// <summary>
        /// Set by the constructor, so it refers to the UI_Tool created last.
        /// </summary>
        internal static UI_Tool M_instance;
        internal TreeView jobView = new TreeView { Dock = DockStyle.Top, Height = 160, HideSelection = false };
        internal ListBox lbx_modules = new ListBox { Dock = DockStyle.Fill };
        internal ListBox lbx_tools = new ListBox { Dock = DockStyle.Right, Width = 160 };
        internal HWindow_Final hwc_imageWindow = new HWindow_Final { Dock = DockStyle.Fill };
        internal UI_Out ui_out = new UI_Out { Dock = DockStyle.Bottom, Height = 120 };
        /// <summary>
        /// The modules that lbx_tools offers: ToolBase subclasses of the category 模块列表.
        /// </summary>
        internal List<Type> toolTypes = typeof(ToolBase).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(ToolBase)) && t.GetCustomAttribute<CategoryAttribute>()?.Category == "模块列表").ToList();
        /// <summary>
        /// Saving and opening share this one file in the working directory, so the two buttons
        /// always round-trip the same solution.
        /// </summary>
        internal static string SolutionPath => Path.Combine(Environment.CurrentDirectory, "Solution.dat");

        public UI_Tool()
        {
            M_instance = this;
            Text = "ZenviNo";
            Size = new Size(1100, 720);
            var left = new Panel { Dock = DockStyle.Left, Width = 200 };
            left.Controls.Add(lbx_modules);
            left.Controls.Add(jobView);
            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            AddButton(bar, "新建流程", () => AddJob());
            AddButton(bar, "打开图像", () =>
            {
                using (var dialog = new OpenFileDialog { Filter = "图像文件(*.*)|*.*" })
                    if (dialog.ShowDialog() == DialogResult.OK) OpenImage(dialog.FileName);
            });
            AddButton(bar, "运行流程", () => SelectedJob?.Run());
            AddButton(bar, "保存方案", () => Solution.Save(SolutionPath));
            AddButton(bar, "打开方案", () => OpenSolution(SolutionPath));
            // Docking goes from the last control added inwards.
            Controls.AddRange(new Control[] { hwc_imageWindow, lbx_tools, left, ui_out, bar });
            // Items are added in toolTypes order, so a list index maps straight back to its type
            // on double-click. A type without DisplayNameAttribute makes this line throw a
            // NullReferenceException.
            foreach (Type t in toolTypes) lbx_tools.Items.Add(t.GetCustomAttribute<DisplayNameAttribute>().DisplayName);
            lbx_tools.DoubleClick += (s, e) => { if (lbx_tools.SelectedIndex >= 0) AddModule(toolTypes[lbx_tools.SelectedIndex]); };
            // Only DataCode modules open the dialog; a double-click on anything else does nothing.
            lbx_modules.DoubleClick += (s, e) => { if (lbx_modules.SelectedItem is DataCode module) UI_DataCode.Instance.ShowModule(module); };
            jobView.AfterSelect += (s, e) => ShowModules();
            new UI_DataCode();
            AddJob();
            Solution.mainWindowStarted = true;
        }

        void AddButton(Control bar, string text, Action click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) =>
            {
                // The button text names the action in the message, for example 运行流程失败, and the
                // exception stops here instead of leaving the click handler.
                try
                {
                    click();
                }
                catch (Exception ex)
                {
                    ui_out.Output(text + "失败", Color.Red);
                    Log.SaveError(ex);
                }
            };
            bar.Controls.Add(button);
        }

        /// <summary>
        /// Recomputed on every access from the selected node's text; with no node selected, null is
        /// passed as the name.
        /// </summary>
        internal Cthread SelectedJob => Cthread.FindJobByName(jobView.SelectedNode?.Text);

        internal void AddJob()
        {
            // The name counts from the current number of jobs: with two jobs, the new one is 流程3.
            var job = new Cthread("流程" + (Solution.Jobs.Count + 1));
            Solution.Jobs.Add(job);
            ShowJobs(job);
        }

        void ShowJobs(Cthread selected)
        {
            // Rebuilds the tree. Selecting the given job's node fires AfterSelect. The explicit
            // ShowModules call also covers a null or missing job.
            jobView.Nodes.Clear();
            foreach (Cthread job in Solution.Jobs)
            {
                TreeNode node = jobView.Nodes.Add(job.jobName);
                if (job == selected) jobView.SelectedNode = node;
            }
            ShowModules();
        }

        void ShowModules()
        {
            lbx_modules.Items.Clear();
            // The list holds the module objects themselves, so SelectedItem gives the module back
            // on double-click.
            if (SelectedJob != null) lbx_modules.Items.AddRange(SelectedJob.modules.ToArray());
        }

        /// <summary>
        /// Reads the image file into the selected job as its output 图像 and shows it.
        /// </summary>
        internal void OpenImage(string path)
        {
            var image = new HImage();
            // The file is read before the job is touched, so a failed read leaves the job's
            // outputs as they were.
            image.ReadImage(path);
            // Stored under the fixed name 图像, which a module added afterwards links as its input
            // image.
            SelectedJob.AddOutPutParam("图像", DataType.Image.ToString(), image);
            hwc_imageWindow.HobjectToHimage(image);
        }

        internal void AddModule(Type type)
        {
            if (SelectedJob == null) return;
            // The type needs a public parameterless constructor for CreateInstance to succeed.
            SelectedJob.modules.Add((ToolBase)Activator.CreateInstance(type));
            ShowModules();
        }

        internal void OpenSolution(string path)
        {
            Solution.Open(path);
            // FirstOrDefault selects the first opened job, or none when the file holds no jobs.
            ShowJobs(Solution.Jobs.FirstOrDefault());
        }
    }
}
