/*
 * Drives the program through its real windows and classes, one test per task a user performs:
 * starting, opening images, adding a code-reading module, training and managing model files,
 * running in the whole image or a rectangle, following an upstream pose, and saving and reopening.
 * The tests share static state (Solution.Jobs, the one UI_DataCode dialog and the model folder),
 * so each builds its own job and module through App first. Checks click buttons with PerformClick,
 * then read grids, files, job outputs and window pixels.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using HalconDotNet;
using Xunit;

namespace ZenviNo.Tests
{
    /// <summary>
    /// One test per job of the program, through its own windows and classes.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// FIRST-1 lies in the module's default rectangle (50,50)-(400,400), SECOND-2 right of it.
        /// </summary>
        static readonly string Two = App.Image(("FIRST-1", 150, 240, 20), ("SECOND-2", 480, 240, -30));

        /// <summary>
        /// A module on Two with a model trained on it, set to read 2 codes in the whole image.
        /// </summary>
        static DataCode TwoCodesInTheWholeImage()
        {
            DataCode module = App.Module(Two);
            App.Train(Two, App.Dialog.QRCode);
            // Two codes wanted and 全图搜索 chosen, so a run looks beyond the default rectangle and
            // can find SECOND-2 as well.
            App.Dialog.cNumericUpDown6.Value = 2;
            App.Dialog.cRadioBox1.Checked = true;
            return module;
        }

        [Fact]
        public void Start_ShowsJobModuleListImageWindowAndOutputList()
        {
            // Jobs is static and shared across tests. Clearing it makes the new window's first job
            // 流程1, since AddJob names jobs from the job count.
            Solution.Jobs.Clear();
            var main = new UI_Tool();
            Assert.Equal(new[] { "流程1" }, main.jobView.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("流程1", main.jobView.SelectedNode.Text);
            // Only types in the category 模块列表 are offered, listed by their display names.
            Assert.Equal(new[] { "识别二维码" }, main.lbx_tools.Items.Cast<string>());
            Assert.Contains(main.hwc_imageWindow, main.Controls.Cast<Control>());
            Assert.Same(UI_Out.M_instance, main.ui_out);
            Assert.False(UI_DataCode.Instance.Visible);
        }

        [Fact]
        public void OpenImage_ShowsItAsTheJobsFirstImageOutput()
        {
            // A fresh job, which AddJob selects, takes the image, so jobs left by earlier tests do
            // not interfere.
            App.Main.AddJob();
            App.Main.OpenImage(Two);
            Cthread job = App.Main.SelectedJob;
            Assert.Equal("图像", job.GetoneImage());
            Assert.True(((HImage)job.GetOutPutParamByName("图像", DataType.Image)).IsInitialized());
        }

        [Fact]
        public void AddModule_LinksTheJobsImageAndTheDefaultRectangle()
        {
            DataCode module = App.Module(Two);
            // Module names are the display name plus a number; the first in a job is 识别二维码1.
            Assert.Equal(new[] { "识别二维码1" }, App.Main.lbx_modules.Items.Cast<ToolBase>().Select(m => m.ModuleParam.ModuleName));
            Assert.Equal("图像", module.Linkstring);
            // The single default region reads back as 50, 50, 400, 400, the rectangle in which Two
            // places FIRST-1.
            Assert.Equal(new[] { "50", "50", "400", "400" }, module.L_regions.Single().getModelData().ToSArr());
        }

        [Fact]
        public void OpenDialog_RestoresSettingsAndListsEachModelOnce()
        {
            DataCode module = App.Module(Two);
            App.Train(Two, App.Dialog.QRCode);
            App.Dialog.cNumericUpDown6.Value = 2;
            App.Dialog.comboBox1.SelectedItem = "#FF0000";
            App.Dialog.cCheckBox3.Checked = false;
            App.Dialog.cRadioBox1.Checked = true;
            // A second module is added before the first is shown again. The values checked below
            // must therefore come from the first module, not from the controls' last state.
            App.Module(Two);
            App.Dialog.ShowModule(module);
            // The one model file is listed once, even though the dialog was filled before; showing
            // the module again must not duplicate entries.
            Assert.Equal(new[] { "模板0.dcm" }, App.Dialog.Modelselect.Items.Cast<string>());
            Assert.Equal("模板0.dcm", App.Dialog.Modelselect.SelectedItem);
            Assert.Equal(2, App.Dialog.cNumericUpDown6.Value);
            Assert.Equal(Color.Red.ToArgb(), App.Dialog.comboBox1.BackColor.ToArgb());
            Assert.False(App.Dialog.cCheckBox3.Checked);
            Assert.True(App.Dialog.cRadioBox1.Checked);
            Assert.True(module.inputImage.IsInitialized());
        }

        [Fact]
        public void Selectpath_PutsTheChosenFileInThePathBox()
        {
            DataCode module = App.Module(Two);
            // The file dialog blocks PerformClick, so a timer polls every 200 ms for the window
            // titled 请选择图像文件路径. It types the path into that window's last plain ComboBox and
            // presses Open.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "请选择图像文件路径");
                if (dialog == null) return;
                timer.Stop();
                dialog.Controls.OfType<ComboBox>().Last(c => c.GetType() == typeof(ComboBox)).Text = Two;
                dialog.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
            };
            timer.Start();
            App.Dialog.btn_selectPath.PerformClick();
            Assert.Equal(Two, App.Dialog.tbx_imagePath.Text);
            Assert.Equal(Two, module.imageDirectoryPath);
        }

        [Fact]
        public void CreateDataModel_AllWritesTheFirstKindThatReads_SingleKindsEachOrFail()
        {
            App.Module(Two);
            Directory.Delete(App.Models);
            App.Dialog.module.imageDirectoryPath = Two;
            // Each ticked kind is tried on its own: one of the two fails and leaves the failure
            // message, and the other writes 模板0. The two All clicks then add 模板1 and 模板2, three
            // files in all.
            App.Dialog.DataMatrixECC200.Checked = App.Dialog.QRCode.Checked = true;
            App.Dialog.btn_createModel.PerformClick();
            App.Dialog.DataMatrixECC200.Checked = App.Dialog.QRCode.Checked = false;
            Assert.Equal("\r\n创建模型失败！！！", UI_MessageBox.Instance.lbl_message.Text);
            App.Dialog.Allcheck.Checked = true;
            App.Dialog.btn_createModel.PerformClick();
            App.Dialog.btn_createModel.PerformClick();
            App.Dialog.Allcheck.Checked = false;
            // With All ticked, the file's first line names the kind that read the image, here QR
            // Code.
            Assert.Equal("QR Code", File.ReadLines(Path.Combine(App.Models, "模板2.dcm")).First());
            Assert.Equal(new[] { "模板0.dcm", "模板1.dcm", "模板2.dcm" }, App.Dialog.Modelselect.Items.Cast<string>());
            Assert.Equal(new[] { "模板0.dcm", "模板1.dcm", "模板2.dcm" }, Directory.GetFiles(App.Models).Select(Path.GetFileName).OrderBy(n => n));
        }

        static (string, string)[] Grid() => App.Dialog.dataGridView1.Rows.Cast<DataGridViewRow>().Select(r => ((string)r.Cells[0].Value, (string)r.Cells[1].Value)).ToArray();

        [Fact]
        public void ReadSelectModel_ShowsTheModelsParameters()
        {
            App.Module(Two);
            App.Train(Two, App.Dialog.QRCode);
            (string, string)[] grid = Grid();
            // At least 18 rows, the first being the preset default_parameters, so the grid lists
            // the whole parameter set and not only changed values.
            Assert.True(grid.Length >= 18);
            Assert.Equal(("default_parameters", "standard_recognition"), grid[0]);
            Assert.Contains(("polarity", "any"), grid);
        }

        [Fact]
        public void WriteSelectModel_WritesTheEditedRowsToTheFile()
        {
            App.Module(Two);
            App.Train(Two, App.Dialog.QRCode);
            App.Dialog.dataGridView1.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "contrast_min").Cells[1].Value = "20";
            // The last row is removed before writing, so the write works from the rows present in
            // the grid.
            App.Dialog.dataGridView1.Rows.RemoveAt(App.Dialog.dataGridView1.Rows.Count - 1);
            App.Dialog.btn_writeModel.PerformClick();
            Assert.Contains("contrast_min=20", File.ReadLines(Path.Combine(App.Models, "模板0.dcm")));
            // Selecting nothing and then the model again rereads the file into the grid, so the
            // written value is shown coming back from disk.
            App.Dialog.Modelselect.SelectedIndex = -1;
            App.Dialog.Modelselect.SelectedIndex = 0;
            Assert.Contains(("contrast_min", "20"), Grid());
        }

        [Fact]
        public void OverSetModel_RewritesTheFileAtThePresetLevel()
        {
            App.Module(Two);
            App.Train(Two, App.Dialog.QRCode);
            App.Dialog.btn_enhanced.PerformClick();
            // The second line of the model file holds the preset level; the first holds the symbol
            // kind.
            Assert.Equal("default_parameters=enhanced_recognition", File.ReadLines(Path.Combine(App.Models, "模板0.dcm")).ElementAt(1));
        }

        [Fact]
        public void DeleteModel_RemovesFileAndEntry_AsksWhenNothingIsChosen()
        {
            App.Module(Two);
            App.Train(Two, App.Dialog.QRCode);
            App.Dialog.btn_deleteModel.PerformClick();
            Assert.Empty(Directory.GetFiles(App.Models));
            Assert.Empty(App.Dialog.Modelselect.Items);
            // With no model left, the second delete has nothing chosen and writes a prompt to the
            // output instead of throwing.
            App.Dialog.btn_deleteModel.PerformClick();
            Assert.EndsWith("请选中条码名称", App.LastOutput);
        }

        [Fact]
        public void ExeModule_ReadsUpToCNumCodesInTheImageOrTheRectangle()
        {
            DataCode module = TwoCodesInTheWholeImage();
            App.Dialog.btn_run.PerformClick();
            Assert.Equal(new[] { "FIRST-1", "SECOND-2" }, App.Found.OrderBy(s => s));
            var first = App.Dialog.dgv_barcodeFindResult.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "FIRST-1").Cells;
            // Grid columns 3, 4 and 5 are Row, Col and Angle. FIRST-1, drawn at (150, 240, 20),
            // reads back as row 240, column 150 and angle 20, compared to whole numbers.
            Assert.Equal(240, double.Parse((string)first[3].Value), 0);
            Assert.Equal(150, double.Parse((string)first[4].Value), 0);
            Assert.Equal(20, double.Parse((string)first[5].Value), 0);
            Assert.Equal(2, ((List<DataCodeResult>)App.Output(module, "二维码集合", DataType.list)).Count);
            Assert.Equal(App.Found[0], App.Output(module, "二维码", DataType.String));
            Assert.True((bool)App.Output(module, "模块运行状态", DataType.Bool));
            Assert.NotEmpty(App.Dialog.cTextBox1.Text);
            // The custom rectangle limits the search to (50,50)-(400,400), where only FIRST-1
            // lies.
            App.Dialog.cRadioBox2.Checked = true;
            App.Dialog.btn_run.PerformClick();
            Assert.Equal(new[] { "FIRST-1" }, App.Found);
        }

        [Fact]
        public void ExeModule_WithNoCodeFails()
        {
            DataCode module = App.Module(App.Image());
            App.Train(Two, App.Dialog.QRCode);
            App.Dialog.btn_run.PerformClick();
            Assert.EndsWith("没有识别到二维码", App.LastOutput);
            Assert.False((bool)App.Output(module, "模块运行状态", DataType.Bool));
        }

        [Fact]
        public void ClickResult_RedrawsOnlyThatCode()
        {
            TwoCodesInTheWholeImage();
            App.Dialog.btn_run.PerformClick();
            int row = System.Array.IndexOf(App.Found, "SECOND-2");
            // OnCellClick is protected, so reflection raises the click on the row holding
            // SECOND-2.
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(App.Dialog.dgv_barcodeFindResult, new object[] { new DataGridViewCellEventArgs(0, row) });
            // SECOND-2 stands right of the middle of the 560 px wide window, FIRST-1 left of it.
            Assert.Equal(0, App.Coloured(App.Dialog.hWindow_Final1.hWindowControl, 0, 280));
            Assert.NotEqual(0, App.Coloured(App.Dialog.hWindow_Final1.hWindowControl, 280, 560));
        }

        [Fact]
        public void RunJob_DrawsOnTheMainWindowAndPassesOutputsOn()
        {
            DataCode module = App.Module(Two);
            App.Train(Two, App.Dialog.QRCode);
            // With the dialog hidden, the run is expected to draw on the main window's image
            // window instead.
            App.Dialog.Hide();
            App.Main.SelectedJob.Run();
            // With the count and search area left unset, the module reads only FIRST-1, inside its
            // default rectangle.
            Assert.Equal("FIRST-1", App.Output(module, "二维码", DataType.String));
            Assert.NotEqual(0, App.Coloured(App.Main.hwc_imageWindow.hWindowControl, 0, 2000));
        }

        /// <summary>
        /// LEFT lies in the taught rectangle (50,50)-(400,400); RIGHT in that rectangle moved with
        /// the part from (200,200,0) to (200,350,0.1).
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SearchArea_FollowsTheUpstreamPose(bool asList)
        {
            string image = App.Image(("LEFT", 110, 240, 0), ("RIGHT", 450, 240, 0));
            DataCode module = App.Module(image);
            App.Train(image, App.Dialog.QRCode);
            App.Dialog.cNumericUpDown6.Value = 2;
            Cthread job = module.GetJob();
            void Upstream(float row, float col, double u)
            {
                var pose = new XYU { U = u };
                pose.Point.X = row;
                pose.Point.Y = col;
                // The pose goes in either as a single XYU or as a one-element list, and the module
                // must read both forms.
                job.AddOutPutParam("定位1.位置", DataType.XYU.ToString(), asList ? new List<XYU> { pose } : (object)pose);
            }
            Upstream(200, 200, 0);
            // Fill lists the job's outputs, so 定位1.位置 must exist before the link can select it.
            App.Dialog.linkControls2.Fill(job);
            App.Dialog.linkControls2.SelectedItem = "定位1.位置";
            // Point.Y is the column, so the part moves 150 columns and turns by 0.1. This carries
            // the rectangle over RIGHT at column 450 and off LEFT at column 110, so only RIGHT is
            // read although 2 codes are wanted.
            Upstream(200, 350, 0.1);
            App.Dialog.btn_run.PerformClick();
            Assert.Equal(new[] { "RIGHT" }, App.Found);
            // A zero pose brings back the taught rectangle, where only LEFT lies.
            Upstream(0, 0, 0);
            App.Dialog.btn_run.PerformClick();
            Assert.Equal(new[] { "LEFT" }, App.Found);
        }

        [Fact]
        public void SaveAndOpen_BringsTheJobBackAndItsRunReadsTheSameCodes()
        {
            DataCode module = TwoCodesInTheWholeImage();
            App.Dialog.Hide();
            Cthread job = module.GetJob();
            job.Run();
            // Adding a job after saving changes the live state, which opening the saved file must
            // replace.
            Solution.Save(UI_Tool.SolutionPath);
            App.Main.AddJob();
            App.Main.OpenSolution(UI_Tool.SolutionPath);
            Cthread opened = Cthread.FindJobByName(job.jobName);
            Assert.NotSame(job, opened);
            var reopened = (DataCode)opened.modules.Single();
            Assert.Equal(RegionType.全图搜索, reopened.searchRegionType);
            opened.Run();
            // The reopened module still reads both codes, so its trained model and the count of 2
            // were restored as well.
            Assert.Equal(new[] { "FIRST-1", "SECOND-2" }, ((List<DataCodeResult>)App.Output(reopened, "二维码集合", DataType.list)).Select(r => r.ResultString).OrderBy(s => s));
        }
    }
}
