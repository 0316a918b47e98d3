/*
 * Reads 2D data codes (Data Matrix ECC 200, QR, Micro QR, PDF417, Aztec and their GS1 variants)
 * with HALCON as one step of a job. Getimage pulls the upstream image and an optional upstream
 * pose, and DataUp stores that pose as the teaching pose. CreateDataModel trains a model on an
 * image file picked by Selectpath and writes it as a numbered .dcm file in the DataCodeModel
 * folder. ReadSelectModel loads the chosen file into ReadselctModel, which WriteSelectModel and
 * OverSetModel edit and ExeModule uses to search. ExeModule can shift the search rectangle by the
 * pose change, then draws, lists and publishes the codes it finds, and fills the job's ResultsDic.
 */
using HalconDotNet;

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using ViewWindow.Model;
using static ZenviNo.UI_Out;

namespace ZenviNo
{
    /// <summary>
    /// The object is binary-serializable; every field marked NonSerialized (HALCON handles, the
    /// image, UI lists) comes back null after loading, which is why CreateDataModel, ExeModule and
    /// the deserialization callbacks re-create such fields when they are null.
    /// </summary>
    [Serializable]
    [Category("模块列表")]
    [DisplayName("识别二维码")]
    public class DataCode : ToolBase
    {

        #region 变量定义
        /// <summary>
        /// Name of the upstream output that supplies the image; Getimage resolves it through the
        /// job's GetOutPutParamByName.
        /// </summary>
        internal string Linkstring;
        /// <summary>
        /// Poses from the upstream step when the linked pose output is a List&lt;XYU&gt;; only
        /// element 0 is copied into point1.
        /// </summary>
        internal List<XYU> L_result0 = new List<XYU>();
        /// <summary>
        /// Name of the upstream pose output; while it is null no pose is read, and ExeModule leaves
        /// the Q_ fields of each CommonResult unset.
        /// </summary>
        internal string Linkstring0 = null;
        /// <summary>
        /// Holds the linked pose when the upstream output is a single XYU instead of a list.
        /// </summary>
        internal XYU L_result1 = new XYU();
        /// <summary>
        /// Current pose of the part for this run, taken from the first list entry or the single
        /// pose; ExeModule treats Point.X equal to 0 as "no pose" and skips the transform.
        /// </summary>
        internal XYU point1 = new XYU();
        /// <summary>
        /// Teaching pose; DataUp keeps exactly one entry here and ExeModule reads index 0 as the
        /// start of the rigid transform.
        /// </summary>
        internal List<XYU> templatePose = new List<XYU>();
        /// <summary>
        /// Holds the full file name returned by the dialog in Selectpath, which CreateDataModel
        /// reads as its training image.
        /// </summary>
        internal string imageDirectoryPath;
        [NonSerialized]
        internal HImage inputImage;
        [NonSerialized]
        private Cthread unitCell;
        [NonSerialized]
        private object linkedImage;
        [NonSerialized]
        private object linkedPose;
        /// <summary>
        /// Search rectangle in image coordinates, rebuilt on every run in region mode from the
        /// first ROI, shifted by the pose when one is present.
        /// </summary>
        HRegion SehRegion = new HRegion();


        /// <summary>
        /// Each GenParamName/ModelBeforeTraining pair stores a model's parameter names and their
        /// values as read right after creation, before a FindDataCode2d call in "train" mode
        /// adjusts the parameters.
        /// </summary>
        HTuple GenParamNameECC200 = new HTuple();
        HTuple ModelBeforeTrainingECC200 = new HTuple();
        /// <summary>
        /// Out values of the latest FindDataCode2d call; DecodedDataStrings.Length greater than 0
        /// is how both training and running decide that a code was read.
        /// </summary>
        HTuple ResultHandles = new HTuple();
        HTuple DecodedDataStrings = new HTuple();
        
        HTuple GenParamNameQRCode = new HTuple();
        HTuple ModelBeforeTrainingQRCode = new HTuple();
        
        HTuple GenParamNameMicroQRCode = new HTuple();
        HTuple ModelBeforeTrainingMicroQRCode = new HTuple();
        
        HTuple GenParamNamePDF417 = new HTuple();
        HTuple ModelBeforeTrainingPDF417 = new HTuple();
        
        HTuple GenParamNameAztecCode = new HTuple();
        HTuple ModelBeforeTrainingAztecCode = new HTuple();
        
        HTuple GenParamNameGS1DataMatrix = new HTuple();
        HTuple ModelBeforeTrainingGS1DataMatrix = new HTuple();
        
        HTuple GenParamNameGS1QRCode = new HTuple();
        HTuple ModelBeforeTrainingGS1QRCode = new HTuple();
        
        HTuple GenParamNameGS1AztecCode = new HTuple();
        HTuple ModelBeforeTrainingGS1AztecCode = new HTuple();

        /// <summary>
        /// Parameter names and values of the model loaded by ReadSelectModel, shown in
        /// dataGridView1 in the same order.
        /// </summary>
        HTuple GenparamNameReadModel = new HTuple();
        HTuple ModelAfterTrainingReadModel = new HTuple();

        /// <summary>
        /// Folder of the model files, kept with a trailing separator because every model path is
        /// built by plain string concatenation of this folder and a file name.
        /// </summary>
        internal string DatacodeModel = string.Empty;
        /// <summary>
        /// Full path of the model file that OnDeserializedMethod loads into ReadselctModel after
        /// the tool is deserialized.
        /// </summary>
        internal string Selectmodelpath = string.Empty;
        /// <summary>
        /// File name of the model last loaded by ReadSelectModel; LoadFrom puts it back into the
        /// Modelselect combo box.
        /// </summary>
        internal string Selectmodelname = string.Empty;
        /// <summary>
        /// Display switches mirrored into check boxes by LoadFrom: Cboolstr writes decoded text and
        /// adds DispString outputs, Cboolxld draws the symbol contours and publishes them as a
        /// region output, Cboolrec is mirrored into cCheckBox4.
        /// </summary>
        internal bool Cboolstr = true;
        internal bool Cboolxld = true;
        internal bool Cboolrec = true;
        /// <summary>
        /// Passed to FindDataCode2d as "stop_after_result_num", so the search stops once this many
        /// codes are decoded; with 1 at most one code is read per run.
        /// </summary>
        internal int CNum = 1;
        /// <summary>
        /// Text color in "#RRGGBB" form; LoadFrom splits it into three hex pairs, so it must keep
        /// exactly that layout to fill the color box.
        /// </summary>
        internal string Colors = "#339933";
        /// <summary>
        /// Results of the latest run, one entry per decoded code in the order FindDataCode2d
        /// returned them.
        /// </summary>
        internal List<DataCodeResult> L_result = new List<DataCodeResult>();
        /// <summary>
        /// True while LoadFrom fills the controls and reset to false at its end; an exception
        /// inside LoadFrom skips the reset.
        /// </summary>
        internal bool Loadfrom = false;
        /// <summary>
        /// Any value other than 全图搜索 limits the search to the first rectangle in L_regions.
        /// </summary>
        internal RegionType searchRegionType = RegionType.自定义区域;
        /// <summary>
        /// Rectangles drawn in the tool window; only element 0 is used, and the constructor and
        /// LoadFrom hand this same list to UI_DataCode.Instance.regions.
        /// </summary>
        internal List<ROI> L_regions = new List<ROI>();
        private HRegion _searchRegion;
        /// <summary>
        /// Copy of the found contours published as the "检测区域" output.
        /// </summary>
        HXLD symbolxdl=new HXLD();

        [NonSerialized]
        HXLDCont m_SymbolXLDs = new HXLDCont();
        [NonSerialized]
        HDataCode2D DataMatrixECC200ID = new HDataCode2D();
        [NonSerialized]
        HDataCode2D QRCodeID = new HDataCode2D();
        [NonSerialized]
        HDataCode2D MicroQRCodeID = new HDataCode2D();
        [NonSerialized]
        HDataCode2D PDF417ID = new HDataCode2D();
        [NonSerialized]
        HDataCode2D AztecCodeID = new HDataCode2D();
        [NonSerialized]
        HDataCode2D GS1DataMatrixID = new HDataCode2D();
        [NonSerialized]
        HDataCode2D GS1QRCodeID = new HDataCode2D();
        [NonSerialized]
        HDataCode2D GS1AztecCodeID = new HDataCode2D();
        /// <summary>
        /// The model that ExeModule searches with; ReadSelectModel replaces it and
        /// OnDeserializedMethod re-creates it from Selectmodelpath.
        /// </summary>
        HDataCode2D ReadselctModel = new HDataCode2D();

        [NonSerialized]
        internal List<string> DataCodelname = new List<string>();
        [NonSerialized]
        private CommonResult commonResult = new CommonResult();
        [NonSerialized]
        private List<CommonResult> ResultsList = new List<CommonResult>();

        [NonSerialized]
        internal string Name = "";
        [NonSerialized]
        internal Dictionary<string, HObject> D_stringAndRegion = new Dictionary<string, HObject>();
        [NonSerialized]
        private HImage outputImage = null;
        #endregion
        public DataCode()
        {
            // Links the tool to the default image of the job selected in the tree, shows that
            // image, sets the model folder and creates the default search rectangle; any failure
            // is only logged, leaving the remaining fields at their initial values.
            try
            {
                // The job is found by the text of the node selected in the job tree, so a tool is
                // tied to whichever job is selected when it is created.
                Linkstring = Cthread.FindJobByName(UI_Tool.M_instance.jobView.SelectedNode.Text).GetoneImage();
                UI_DataCode.Instance.linkControls1.Text = Linkstring;
                Getimage();
                DatacodeModel = Path.Combine(Environment.CurrentDirectory, @"DataCodeModel\");
                // genRect1 fills L_regions through ref, and the assignment after it makes the
                // window's region list the same object, so rectangles edited in the window change
                // this tool's search area.
                UI_DataCode.Instance.hWindow_Final1.viewWindow.genRect1(50, 50, 400, 400, ref L_regions);
                UI_DataCode.Instance.regions = L_regions;
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
        }
        #region 基本参数

        internal HRegion SearchRegion
        {
            // Each read rebuilds the region from the first ROI when one exists; with no ROI the
            // last value set through the setter, or null, is returned.
            get
            {
                if (L_regions.Count > 0) _searchRegion = L_regions[0].getRegion();
                return _searchRegion;
            }
            set 
            {
                _searchRegion=value;
            }
        }

        #endregion
        #region 内部方法
        internal void DataUp()
        {
            // The current upstream pose is stored as the teaching pose when an upstream list or a
            // single upstream pose was received. Later runs measure the part's movement against
            // this pose.
            if (L_result0.Count != 0 || linkedPose is XYU)
            {
                // Clearing first keeps templatePose at exactly one entry, the one ExeModule reads
                // at index 0.
                this.templatePose.Clear();
                // The pose is copied field by field into a new object so templatePose does not
                // share an instance with point1.
                XYU w = new XYU();
                w.Point.X = this.point1.Point.X;
                w.Point.Y = this.point1.Point.Y;
                w.U = this.point1.U;
                this.templatePose.Add(w);
            }
        }
        /// <summary>
        /// 获取图像
        /// </summary>
        public void Getimage()
        {
            // Resolves the image link and the pose link against the job returned by GetJob; any
            // exception, including a failed cast when the linked output has another type, ends in
            // the single "获取对象失败" message and leaves the fields set so far as they are.
            try
            {
                // Gives linkedImage a non-null value before the lookup replaces it.
                if (linkedImage == null) linkedImage = new object();
                unitCell = GetJob();
                if (Linkstring != null)
                {
                    // The data type chosen in the link control tells GetOutPutParamByName which
                    // kind of output to return.
                    DataType indexof = UI_DataCode.Instance.linkControls1.DataType;
                    linkedImage = unitCell.GetOutPutParamByName(Linkstring, indexof);
                    // A linked value that is not an HImage makes this cast throw, which ends in
                    // the outer catch.
                    inputImage = (HImage)linkedImage;
                    if (inputImage != null && inputImage.IsInitialized())
                    {
                        // The image is drawn only while the tool window is open and this tool's
                        // job is the job selected in the tree, so a run of another job does not
                        // overwrite the window.
                        if (UI_DataCode.Instance.Visible)//判断是否显示窗口
                        {
                            if (unitCell.jobName == Cthread.FindJobByName(UI_Tool.M_instance.jobView.SelectedNode.Text).jobName)
                            {
                                UI_DataCode.Instance.hWindow_Final1.HobjectToHimage(inputImage);
                            }
                        }
                    }
                }
                // The pose link is optional; with Linkstring0 null, point1 keeps the value from
                // the previous call.
                if (Linkstring0 != null)
                {
                    DataType indexof0 = UI_DataCode.Instance.linkControls2.DataType;
                    linkedPose = unitCell.GetOutPutParamByName(Linkstring0, indexof0);
                    // The pose is first read as a List<XYU>; if that cast fails, the catch reads
                    // it as a single XYU instead.
                    try
                    {
                        // point1 is replaced before the cast, so an empty list leaves it as a
                        // newly constructed XYU rather than the previous pose.
                        point1 = new XYU();
                        L_result0 = (List<XYU>)linkedPose;
                        if (L_result0.Count > 0)
                        {
                            point1.Point.X = L_result0[0].Point.X;
                            point1.Point.Y = L_result0[0].Point.Y;
                            point1.U = L_result0[0].U;
                        }
                    }
                    catch
                    {
                        // Fallback for a single pose; if this cast fails too, the exception
                        // reaches the outer catch.
                        L_result1 = (XYU)linkedPose;
                        point1.Point.X = L_result1.Point.X;
                        point1.Point.Y = L_result1.Point.Y;
                        point1.U = L_result1.U;
                    }
                }
            }
            catch (Exception)
            {
                UI_Out.M_instance.Output("获取对象失败", Color.Red);
            }


        }
        /// <summary>
        /// 读取参数进界面
        /// </summary>
        internal void LoadFrom()
        {
            // Copies the stored settings into the tool window: model list, selected model, result
            // count, color, display switches and search mode.
            try
            {
                Loadfrom = true;
                // The name list is emptied before scanning so it matches the folder's current
                // contents.
                if (DataCodelname == null) DataCodelname = new List<string>(); else DataCodelname.Clear();
                if (DatacodeModel == string.Empty) DatacodeModel = Path.Combine(Environment.CurrentDirectory, @"DataCodeModel\");
                // The folder is created when missing so GetFiles does not throw on a fresh
                // install.
                if (!Directory.Exists(DatacodeModel))
                {
                    Directory.CreateDirectory(DatacodeModel);
                }
                string[] fileNames = Directory.GetFiles(DatacodeModel);
                foreach (var item in fileNames)
                {
                    FileInfo file = new FileInfo(item);
                    // Only .dcm files count as models; file.Name carries no directory, matching
                    // how the other methods join DatacodeModel with a combo entry.
                    if (!file.Name.EndsWith(".dcm")) continue;
                    DataCodelname.Add(file.Name);
                }
                for (int i = 0; i < DataCodelname.Count; i++)
                {
                    UI_DataCode.Instance.Modelselect.Items.Add(DataCodelname[i]);
                }
                // Opening the settings also calls DataUp, so templatePose is overwritten with the
                // pose Getimage last read, if any.
                DataUp();
                UI_DataCode.Instance.Modelselect.SelectedItem = Selectmodelname;
                UI_DataCode.Instance.cNumericUpDown6.Value = CNum;
                string colorr, colorg, colorb;
                int ir, ig, ib;
                // Example: "#339933" gives "33", "99" and "33", which Convert.ToInt32 in base 16
                // turns into 51, 153 and 51.
                colorr = Colors.Substring(1, 2);
                ir = Convert.ToInt32(colorr, 16);
                colorg = Colors.Substring(3, 2);
                ig = Convert.ToInt32(colorg, 16);
                colorb = Colors.Substring(5, 2);
                ib = Convert.ToInt32(colorb, 16);
                UI_DataCode.Instance.comboBox1.BackColor = Color.FromArgb(ir, ig, ib);
                UI_DataCode.Instance.cCheckBox2.Checked = Cboolxld;
                UI_DataCode.Instance.cCheckBox3.Checked = Cboolstr;
                UI_DataCode.Instance.cCheckBox4.Checked = Cboolrec;
                // In region mode at least one rectangle must exist, so a default one is created
                // when the list is empty.
                if (searchRegionType == RegionType.全图搜索) UI_DataCode.Instance.cRadioBox1.Checked = true; else
                {
                    UI_DataCode.Instance.cRadioBox2.Checked = true;
                    if (L_regions.Count == 0)
                    {
                        UI_DataCode.Instance.hWindow_Final1.viewWindow.genRect1(50, 50, 400, 400, ref L_regions);
                    }
                    UI_DataCode.Instance.regions = L_regions;
                }
                Loadfrom = false;
            }
            catch (Exception ex)
            {
                UI_Out.M_instance.Output("加载失败", Color.Red);
                Log.SaveError(ex);
            }
        }
        /// <summary>
        /// 选择路径
        /// </summary>
        internal void Selectpath()
        {
            try
            {
                // The dialog starts on the desktop, and the first filter entry shows all files.
                OpenFileDialog fileDialog = new OpenFileDialog();
                fileDialog.Title = "请选择图像文件路径";
                fileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                fileDialog.Filter = "图像文件(*.*)|*.*|图像文件(*.png)|*.png|图像文件(*.jpg)|*.jpg|图像文件(*.tif)|*.tif"; 
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The path is stored only when the user confirms; cancelling keeps the
                    // previous training image.
                    imageDirectoryPath = fileDialog.FileName;
                    UI_DataCode.Instance.tbx_imagePath.Text = imageDirectoryPath;
                }
            }
            catch (Exception e)
            {
                Log.SaveError(e);
            }
        }
        /// <summary>
        /// 创建模板
        /// </summary>
        internal void CreateDataModel()
        {
            // Trains a data code model on the image at imageDirectoryPath and saves each
            // successful model as Name + "模板" + number + ".dcm", adding it to DataCodelname and
            // the combo box; errors during reading or training end in "创建目标失败".
            try
            {
                if (DataCodelname==null)DataCodelname = new List<string>();
                // The folder is reset to the working directory on every call, so the models always
                // go to DataCodeModel under the current directory.
                DatacodeModel = Path.Combine(Environment.CurrentDirectory, @"DataCodeModel\");
                // These handles are NonSerialized, so after the tool is deserialized they are null
                // and must be created before use.
                if (m_SymbolXLDs==null)m_SymbolXLDs = new HXLDCont();
                if (DataMatrixECC200ID==null)DataMatrixECC200ID = new HDataCode2D();
                if (QRCodeID==null)QRCodeID = new HDataCode2D();
                if (MicroQRCodeID==null)MicroQRCodeID = new HDataCode2D();
                if (PDF417ID==null)PDF417ID = new HDataCode2D();
                if (AztecCodeID==null)AztecCodeID = new HDataCode2D();
                if (GS1DataMatrixID==null)GS1DataMatrixID = new HDataCode2D();
                if (GS1QRCodeID==null)GS1QRCodeID = new HDataCode2D();
                if (GS1AztecCodeID==null)GS1AztecCodeID = new HDataCode2D();
                if (outputImage == null) outputImage = new HImage();
                // ReadImage throws when the path is empty or not an image, which ends the method
                // in the outer catch before any model is created.
                outputImage.ReadImage(imageDirectoryPath);
                // Cleared so the Length checks below reflect only this call.
                DecodedDataStrings = new HTuple();
                // With "all" checked the symbologies are tried in a fixed order, from ECC 200
                // through GS1 Aztec, and only the first one that decodes anything is saved; each
                // later step runs only while DecodedDataStrings is still empty.
                if (UI_DataCode.Instance.Allcheck.Checked)
                {
                    // All eight models are created up front, although only those reached by the
                    // search order below are trained.
                    DataMatrixECC200ID.CreateDataCode2dModel("Data Matrix ECC 200", new HTuple(), new HTuple());
                    MicroQRCodeID.CreateDataCode2dModel("Micro QR Code", new HTuple(), new HTuple());
                    PDF417ID.CreateDataCode2dModel("PDF417", new HTuple(), new HTuple());
                    QRCodeID.CreateDataCode2dModel("QR Code", new HTuple(), new HTuple());
                    AztecCodeID.CreateDataCode2dModel("Aztec Code", new HTuple(), new HTuple());
                    GS1DataMatrixID.CreateDataCode2dModel("GS1 DataMatrix", new HTuple(), new HTuple());
                    GS1QRCodeID.CreateDataCode2dModel("GS1 QR Code", new HTuple(), new HTuple());
                    GS1AztecCodeID.CreateDataCode2dModel("GS1 Aztec Code", new HTuple(), new HTuple());

                    // The parameter snapshot is taken before "train" mode changes the model's
                    // parameters.
                    GenParamNameECC200 = DataMatrixECC200ID.QueryDataCode2dParams("get_model_params");
                    ModelBeforeTrainingECC200 = DataMatrixECC200ID.GetDataCode2dParam(GenParamNameECC200);


                    GenParamNameQRCode = QRCodeID.QueryDataCode2dParams("get_model_params");
                    ModelBeforeTrainingQRCode = QRCodeID.GetDataCode2dParam(GenParamNameQRCode);


                    GenParamNameMicroQRCode = MicroQRCodeID.QueryDataCode2dParams("get_model_params");
                    ModelBeforeTrainingMicroQRCode = MicroQRCodeID.GetDataCode2dParam(GenParamNameMicroQRCode);


                    GenParamNamePDF417 = PDF417ID.QueryDataCode2dParams("get_model_params");
                    ModelBeforeTrainingPDF417 = PDF417ID.GetDataCode2dParam(GenParamNamePDF417);


                    GenParamNameAztecCode = AztecCodeID.QueryDataCode2dParams("get_model_params");
                    ModelBeforeTrainingAztecCode = AztecCodeID.GetDataCode2dParam(GenParamNameAztecCode);


                    GenParamNameGS1DataMatrix = GS1DataMatrixID.QueryDataCode2dParams("get_model_params");
                    ModelBeforeTrainingGS1DataMatrix = GS1DataMatrixID.GetDataCode2dParam(GenParamNameGS1DataMatrix);


                    GenParamNameGS1QRCode = GS1QRCodeID.QueryDataCode2dParams("get_model_params");
                    ModelBeforeTrainingGS1QRCode = GS1QRCodeID.GetDataCode2dParam(GenParamNameGS1QRCode);


                    GenParamNameGS1AztecCode = GS1AztecCodeID.QueryDataCode2dParams("get_model_params");
                    ModelBeforeTrainingGS1AztecCode = GS1AztecCodeID.GetDataCode2dParam(GenParamNameGS1AztecCode);


                    // In "train" mode HALCON adjusts the model's parameters to the symbols in the
                    // image; "all" trains on every parameter it can adapt.
                    m_SymbolXLDs = DataMatrixECC200ID.FindDataCode2d(outputImage, "train", "all", out ResultHandles, out DecodedDataStrings);
                    // Modelselect.Items changes only when a model is saved, and training stops
                    // after the first success, so this path names the file written by whichever
                    // symbology succeeds below.
                    Selectmodelpath = DatacodeModel + Name + "模板" + FreeModelNumber() + ".dcm";
                    if (!Directory.Exists(DatacodeModel))
                    {
                        Directory.CreateDirectory(DatacodeModel);
                    }
                    if (DecodedDataStrings.Length > 0)
                    {
                        // Setting polarity to "any" after training lets the saved model read both
                        // dark-on-light and light-on-dark symbols.
                        DataMatrixECC200ID.SetDataCode2dParam("polarity", "any");
                        // FreeModelNumber is evaluated three times, but the combo item is added
                        // last, so all three see the same number; with entries 模板0 and 模板1 each
                        // call returns 2 and the file is 模板2.dcm.
                        DataMatrixECC200ID.WriteDataCode2dModel(DatacodeModel + Name + "模板" + FreeModelNumber() + ".dcm");
                        DataCodelname.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                        UI_DataCode.Instance.Modelselect.Items.Add(Name + "模板" + FreeModelNumber()+ ".dcm");
                    }
                    if (DecodedDataStrings.Length == 0)
                    {
                        m_SymbolXLDs = QRCodeID.FindDataCode2d(outputImage, "train", "all", out ResultHandles, out DecodedDataStrings);
                        if (DecodedDataStrings.Length > 0)
                        {
                            QRCodeID.SetDataCode2dParam("polarity", "any");
                            QRCodeID.WriteDataCode2dModel(DatacodeModel + Name + "模板" + FreeModelNumber() + ".dcm");
                            DataCodelname.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                            UI_DataCode.Instance.Modelselect.Items.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                        }
                    }
                    if (DecodedDataStrings.Length == 0)
                    {
                        m_SymbolXLDs = MicroQRCodeID.FindDataCode2d(outputImage, "train", "all", out ResultHandles, out DecodedDataStrings);
                        if (DecodedDataStrings.Length > 0)
                        {
                            MicroQRCodeID.SetDataCode2dParam("polarity", "any");
                            MicroQRCodeID.WriteDataCode2dModel(DatacodeModel + Name + "模板" + FreeModelNumber() + ".dcm");

                            DataCodelname.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                            UI_DataCode.Instance.Modelselect.Items.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                        }
                    }
                    if (DecodedDataStrings.Length == 0)
                    {
                        m_SymbolXLDs = PDF417ID.FindDataCode2d(outputImage, "train", "all", out ResultHandles, out DecodedDataStrings);
                        if (DecodedDataStrings.Length > 0)
                        {
                            PDF417ID.SetDataCode2dParam("polarity", "any");
                            PDF417ID.WriteDataCode2dModel(DatacodeModel + Name + "模板" + FreeModelNumber() + ".dcm");
                            DataCodelname.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                            UI_DataCode.Instance.Modelselect.Items.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                        }
                    }
                    if (DecodedDataStrings.Length == 0)
                    {
                        m_SymbolXLDs = AztecCodeID.FindDataCode2d(outputImage, "train", "all", out ResultHandles, out DecodedDataStrings);
                        if (DecodedDataStrings.Length > 0)
                        {
                            AztecCodeID.SetDataCode2dParam("polarity", "any");
                            AztecCodeID.WriteDataCode2dModel(DatacodeModel + Name + "模板" + FreeModelNumber() + ".dcm");

                            DataCodelname.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                            UI_DataCode.Instance.Modelselect.Items.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                        }
                    }
                    if (DecodedDataStrings.Length == 0)
                    {
                        m_SymbolXLDs = GS1DataMatrixID.FindDataCode2d(outputImage, "train", "all", out ResultHandles, out DecodedDataStrings);
                        if (DecodedDataStrings.Length > 0)
                        {
                            GS1DataMatrixID.SetDataCode2dParam("polarity", "any");
                            GS1DataMatrixID.WriteDataCode2dModel(DatacodeModel + Name + "模板" + FreeModelNumber() + ".dcm");

                            DataCodelname.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                            UI_DataCode.Instance.Modelselect.Items.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                        }
                    }
                    if (DecodedDataStrings.Length == 0)
                    {
                        m_SymbolXLDs = GS1QRCodeID.FindDataCode2d(outputImage, "train", "all", out ResultHandles, out DecodedDataStrings);
                        if (DecodedDataStrings.Length > 0)
                        {
                            GS1QRCodeID.SetDataCode2dParam("polarity", "any");
                            GS1QRCodeID.WriteDataCode2dModel(DatacodeModel + Name + "模板" + FreeModelNumber() + ".dcm");

                            DataCodelname.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                            UI_DataCode.Instance.Modelselect.Items.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                        }
                    }
                    if (DecodedDataStrings.Length == 0)
                    {
                        m_SymbolXLDs = GS1AztecCodeID.FindDataCode2d(outputImage, "train", "all", out ResultHandles, out DecodedDataStrings);
                        if (DecodedDataStrings.Length > 0)
                        {
                            GS1AztecCodeID.SetDataCode2dParam("polarity", "any");
                            GS1AztecCodeID.WriteDataCode2dModel(DatacodeModel + Name + "模板" + FreeModelNumber() + ".dcm");
                            DataCodelname.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                            UI_DataCode.Instance.Modelselect.Items.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                        }
                        else
                        {
                            // Reached only when every symbology in the order found nothing, so one
                            // message covers all eight failures.
                            UI_MessageBox.Instance.MessageBoxShow("\r\n创建模型失败！！！", 0);
                        }
                    }
                }
                else
                {
                    if (!Directory.Exists(DatacodeModel))
                    {
                        Directory.CreateDirectory(DatacodeModel);
                    }
                    // Without "all", each checked symbology is trained on its own; several can
                    // succeed, each getting the next free number because the previous Items.Add
                    // already took its number, and each failure shows its own message.
                    if (UI_DataCode.Instance.DataMatrixECC200.Checked)
                    {
                        DataMatrixECC200ID.CreateDataCode2dModel("Data Matrix ECC 200", new HTuple(), new HTuple());
                        GenParamNameECC200 = DataMatrixECC200ID.QueryDataCode2dParams("get_model_params");
                        ModelBeforeTrainingECC200 = DataMatrixECC200ID.GetDataCode2dParam(GenParamNameECC200);
                        m_SymbolXLDs = DataMatrixECC200ID.FindDataCode2d(outputImage, "train", "all", out ResultHandles, out DecodedDataStrings);
                        if (DecodedDataStrings.Length > 0)
                        {
                            DataMatrixECC200ID.SetDataCode2dParam("polarity", "any");
                            DataMatrixECC200ID.WriteDataCode2dModel(DatacodeModel + Name + "模板" + FreeModelNumber() + ".dcm");
                            DataCodelname.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                            UI_DataCode.Instance.Modelselect.Items.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                        }
                        else
                        {
                            UI_MessageBox.Instance.MessageBoxShow("\r\n创建模型失败！！！", 0);
                        }
                    }
                    if (UI_DataCode.Instance.QRCode.Checked)
                    {
                        QRCodeID.CreateDataCode2dModel("QR Code", new HTuple(), new HTuple());
                        GenParamNameQRCode = QRCodeID.QueryDataCode2dParams("get_model_params");
                        ModelBeforeTrainingQRCode = QRCodeID.GetDataCode2dParam(GenParamNameQRCode);
                        m_SymbolXLDs = QRCodeID.FindDataCode2d(outputImage, "train", "all", out ResultHandles, out DecodedDataStrings);
                        if (DecodedDataStrings.Length > 0)
                        {
                            QRCodeID.SetDataCode2dParam("polarity", "any");
                            QRCodeID.WriteDataCode2dModel(DatacodeModel + Name + "模板" + FreeModelNumber() + ".dcm");
                            DataCodelname.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                            UI_DataCode.Instance.Modelselect.Items.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                        }
                        else
                        {
                            UI_MessageBox.Instance.MessageBoxShow("\r\n创建模型失败！！！", 0);
                        }
                    }
                    if (UI_DataCode.Instance.MicroQRCode.Checked)
                    {
                        MicroQRCodeID.CreateDataCode2dModel("Micro QR Code", new HTuple(), new HTuple());
                        GenParamNameMicroQRCode = MicroQRCodeID.QueryDataCode2dParams("get_model_params");
                        ModelBeforeTrainingMicroQRCode = MicroQRCodeID.GetDataCode2dParam(GenParamNameMicroQRCode);
                        m_SymbolXLDs = MicroQRCodeID.FindDataCode2d(outputImage, "train", "all", out ResultHandles, out DecodedDataStrings);
                        if (DecodedDataStrings.Length > 0)
                        {
                            MicroQRCodeID.SetDataCode2dParam("polarity", "any");
                            MicroQRCodeID.WriteDataCode2dModel(DatacodeModel + Name + "模板" + FreeModelNumber() + ".dcm");

                            DataCodelname.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                            UI_DataCode.Instance.Modelselect.Items.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                        }
                        else
                        {
                            UI_MessageBox.Instance.MessageBoxShow("\r\n创建模型失败！！！", 0);
                        }
                    }
                    if (UI_DataCode.Instance.PDF417.Checked)
                    {
                        PDF417ID.CreateDataCode2dModel("PDF417", new HTuple(), new HTuple());
                        GenParamNamePDF417 = PDF417ID.QueryDataCode2dParams("get_model_params");
                        ModelBeforeTrainingPDF417 = PDF417ID.GetDataCode2dParam(GenParamNamePDF417);
                        m_SymbolXLDs = PDF417ID.FindDataCode2d(outputImage, "train", "all", out ResultHandles, out DecodedDataStrings);
                        if (DecodedDataStrings.Length > 0)
                        {
                            PDF417ID.SetDataCode2dParam("polarity", "any");
                            PDF417ID.WriteDataCode2dModel(DatacodeModel + Name + "模板" + FreeModelNumber() + ".dcm");
                            DataCodelname.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                            UI_DataCode.Instance.Modelselect.Items.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                        }
                        else
                        {
                            UI_MessageBox.Instance.MessageBoxShow("\r\n创建模型失败！！！", 0);
                        }
                    }
                    if (UI_DataCode.Instance.AztecCode.Checked)
                    {
                        AztecCodeID.CreateDataCode2dModel("Aztec Code", new HTuple(), new HTuple());
                        GenParamNameAztecCode = AztecCodeID.QueryDataCode2dParams("get_model_params");
                        ModelBeforeTrainingAztecCode = AztecCodeID.GetDataCode2dParam(GenParamNameAztecCode);
                        m_SymbolXLDs = AztecCodeID.FindDataCode2d(outputImage, "train", "all", out ResultHandles, out DecodedDataStrings);
                        if (DecodedDataStrings.Length > 0)
                        {
                            AztecCodeID.SetDataCode2dParam("polarity", "any");
                            AztecCodeID.WriteDataCode2dModel(DatacodeModel + Name + "模板" + FreeModelNumber() + ".dcm");

                            DataCodelname.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                            UI_DataCode.Instance.Modelselect.Items.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                        }
                        else
                        {
                            UI_MessageBox.Instance.MessageBoxShow("\r\n创建模型失败！！！", 0);
                        }
                    }
                    if (UI_DataCode.Instance.GS1DataMatrix.Checked)
                    {
                        GS1DataMatrixID.CreateDataCode2dModel("GS1 DataMatrix", new HTuple(), new HTuple());
                        GenParamNameGS1DataMatrix = GS1DataMatrixID.QueryDataCode2dParams("get_model_params");
                        ModelBeforeTrainingGS1DataMatrix = GS1DataMatrixID.GetDataCode2dParam(GenParamNameGS1DataMatrix);
                        m_SymbolXLDs = GS1DataMatrixID.FindDataCode2d(outputImage, "train", "all", out ResultHandles, out DecodedDataStrings);
                        if (DecodedDataStrings.Length > 0)
                        {
                            GS1DataMatrixID.SetDataCode2dParam("polarity", "any");
                            GS1DataMatrixID.WriteDataCode2dModel(DatacodeModel + Name + "模板" + FreeModelNumber() + ".dcm");

                            DataCodelname.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                            UI_DataCode.Instance.Modelselect.Items.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                        }
                        else
                        {
                            UI_MessageBox.Instance.MessageBoxShow("\r\n创建模型失败！！！", 0);
                        }
                    }
                    if (UI_DataCode.Instance.GS1QRCode.Checked)
                    {
                        GS1QRCodeID.CreateDataCode2dModel("GS1 QR Code", new HTuple(), new HTuple());
                        GenParamNameGS1QRCode = GS1QRCodeID.QueryDataCode2dParams("get_model_params");
                        ModelBeforeTrainingGS1QRCode = GS1QRCodeID.GetDataCode2dParam(GenParamNameGS1QRCode);
                        m_SymbolXLDs = GS1QRCodeID.FindDataCode2d(outputImage, "train", "all", out ResultHandles, out DecodedDataStrings);
                        if (DecodedDataStrings.Length > 0)
                        {
                            GS1QRCodeID.SetDataCode2dParam("polarity", "any");
                            GS1QRCodeID.WriteDataCode2dModel(DatacodeModel + Name + "模板" + FreeModelNumber() + ".dcm");

                            DataCodelname.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                            UI_DataCode.Instance.Modelselect.Items.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                        }
                        else
                        {
                            UI_MessageBox.Instance.MessageBoxShow("\r\n创建模型失败！！！", 0);
                        }
                    }
                    if (UI_DataCode.Instance.GS1AztecCode.Checked)
                    {
                        GS1AztecCodeID.CreateDataCode2dModel("GS1 Aztec Code", new HTuple(), new HTuple());
                        GenParamNameGS1AztecCode = GS1AztecCodeID.QueryDataCode2dParams("get_model_params");
                        ModelBeforeTrainingGS1AztecCode = GS1AztecCodeID.GetDataCode2dParam(GenParamNameGS1AztecCode);
                        m_SymbolXLDs = GS1AztecCodeID.FindDataCode2d(outputImage, "train", "all", out ResultHandles, out DecodedDataStrings);
                        if (DecodedDataStrings.Length > 0)
                        {
                            GS1AztecCodeID.SetDataCode2dParam("polarity", "any");
                            GS1AztecCodeID.WriteDataCode2dModel(DatacodeModel + Name + "模板" + FreeModelNumber() + ".dcm");
                            DataCodelname.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                            UI_DataCode.Instance.Modelselect.Items.Add(Name + "模板" + FreeModelNumber() + ".dcm");
                        }
                        else
                        {
                            UI_MessageBox.Instance.MessageBoxShow("\r\n创建模型失败！！！", 0);
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                UI_Out.M_instance.Output("创建目标失败", Color.Red);
                Log.SaveError(ex);
            }
        }
        /// <summary>
        /// 取最小的未用模板编号
        /// </summary>
        /// <returns></returns>
        internal int FreeModelNumber()
        {
            // Returns the smallest number from 0 that no combo entry uses, taking each entry's
            // number as the text after "板" in the part before the dot. When i matches an entry it
            // increments and rescans all entries from the start. Example: entries 模板0.dcm and
            // 模板2.dcm give 0 found, then 1 not found, so 1 is returned. Names with more than one
            // dot are skipped, text after "板" that is not a number makes Convert.ToInt32 throw to
            // the caller, and when 0 to 99 are all taken 100 is returned.
            int num = 0; int i = 0;
            while (i < 100)
            {
                bool isFound = false;
                for (int l = 0; l < UI_DataCode.Instance.Modelselect.Items.Count; l++)
                {
                    string fileName = UI_DataCode.Instance.Modelselect.Items[l].ToString();
                    string[] fileNameSplit = fileName.Split('.');
                    if (fileNameSplit.Length == 2)
                    {
                        string preFileName = fileNameSplit[0];
                        int index = preFileName.IndexOf("板");
                        string modelnameNum = preFileName.Substring(index+1, preFileName.Length - index - 1);
                        if (i == Convert.ToInt32(modelnameNum))
                        {
                            i++;
                            isFound = true;
                            break;
                        }
                    }
                }
                num = i;
                if (!isFound)
                {
                    return i;
                }
            }
            return num;
        }
        /// <summary>
        /// 删除模板
        /// </summary>
        internal void DeleteModel()
        {
            // Deletes the selected model file and removes its name from DataCodelname and from the
            // combo box.
            try
            {
                if (UI_DataCode.Instance.Modelselect.SelectedItem == null)
                {
                    UI_Out.M_instance.Output("请选中条码名称", Color.Red);
                    UI_MessageBox.Instance.MessageBoxShow("\r\n请选中条码名称", 0);
                }
                else
                {
                    // File.Delete does not throw for a file that is already gone, so the list
                    // entries are still removed in that case.
                    File.Delete(DatacodeModel + UI_DataCode.Instance.Modelselect.SelectedItem?.ToString());
                    DataCodelname.Remove(UI_DataCode.Instance.Modelselect.SelectedItem.ToString());
                    UI_DataCode.Instance.Modelselect.Items.Remove(UI_DataCode.Instance.Modelselect.SelectedItem);
                    // Clearing the text leaves no model shown as selected after the item is
                    // removed.
                    UI_DataCode.Instance.Modelselect.Text = null;
                }
            }
            catch (Exception ex)
            {
                UI_Out.M_instance.Output("模板删除失败", Color.Red);
                Log.SaveError(ex);
            }
        }
        /// <summary>
        /// 读取选中模板
        /// </summary>
        internal void ReadSelectModel()
        {
            // Loads the selected .dcm file into a new handle that becomes the run-time model, and
            // lists its parameters in dataGridView1 for editing.
            try
            {
                if (UI_DataCode.Instance.Modelselect.SelectedItem == null)
                {
                    UI_Out.M_instance.Output("请选中条码名称", Color.Red);
                    UI_MessageBox.Instance.MessageBoxShow("\r\n请选中条码名称", 0);
                }
                else
                {
                    // A new handle is created on each read, so nothing from the previously loaded
                    // model is carried over.
                    ReadselctModel = new HDataCode2D();
                    ReadselctModel.ReadDataCode2dModel(DatacodeModel + UI_DataCode.Instance.Modelselect.SelectedItem?.ToString());
                    GenparamNameReadModel = ReadselctModel.QueryDataCode2dParams("get_model_params");
                    ModelAfterTrainingReadModel = ReadselctModel.GetDataCode2dParam(GenparamNameReadModel);
                    UI_DataCode.Instance.dataGridView1.Rows.Clear();
                    // Parameter names and values are listed row by row in the same order, which
                    // WriteSelectModel relies on when it reads the rows back.
                    for (int i = 0; i < GenparamNameReadModel.Length; i++)
                    {
                        UI_DataCode.Instance.dataGridView1.Rows.Add(
                        GenparamNameReadModel.ToOArr()[i],
                        ModelAfterTrainingReadModel.ToSArr()[i]);
                    }
                }
                // Recording the file name lets LoadFrom select the same model again when the
                // settings are reopened.
                Selectmodelname = UI_DataCode.Instance.Modelselect.SelectedItem.ToString();
            }
            catch (Exception ex)
            {
                UI_Out.M_instance.Output("模板读取错误", Color.Red);
                Log.SaveError(ex);
            }
        }
        /// <summary>
        /// 写入参数进选中模板
        /// </summary>
        internal void WriteSelectModel()
        {
            try
            {
                if (UI_DataCode.Instance.Modelselect.SelectedItem == null)
                {
                    UI_Out.M_instance.Output("请选中条码名称", Color.Red);
                    UI_MessageBox.Instance.MessageBoxShow("\r\n请选中条码名称", 0);
                }
                else
                {
                    // Every grid row filled by ReadSelectModel is written back as a name/value
                    // pair. Each cell must hold a string, or the cast throws.
                    for (int i = 0; i < UI_DataCode.Instance.dataGridView1.Rows.Count; i++)
                    {
                        ReadselctModel.SetDataCode2dParam((string)UI_DataCode.Instance.dataGridView1.Rows[i].Cells[0].Value, (string)UI_DataCode.Instance.dataGridView1.Rows[i].Cells[1].Value);
                    }
                    // The edited model is written to the file selected now, which is the file it
                    // was read from only if the selection has not changed since ReadSelectModel.
                    ReadselctModel.WriteDataCode2dModel(DatacodeModel + UI_DataCode.Instance.Modelselect.SelectedItem?.ToString());
                }
            }
            catch (Exception ex)
            {
                UI_Out.M_instance.Output("模板写入错误", Color.Red);
                Log.SaveError(ex);
            }
        }
        /// <summary>
        /// 覆盖参数
        /// </summary>
        /// <param name="setenhanced"></param>
        internal void OverSetModel(string setenhanced)
        {
            // Applies a HALCON parameter preset to the loaded model and saves it to the selected
            // file.
            try
            {
                if (ReadselctModel==null)
                {
                    UI_Out.M_instance.Output("请选中条码名称", Color.Red);
                    UI_MessageBox.Instance.MessageBoxShow("\r\n请选中条码名称", 0);
                }
                else 
                {
                    // HALCON's "default_parameters" resets the model's parameters to the named
                    // preset given in setenhanced, replacing both trained values and grid edits.
                    ReadselctModel.SetDataCode2dParam("default_parameters", setenhanced);
                    ReadselctModel.WriteDataCode2dModel(DatacodeModel + UI_DataCode.Instance.Modelselect.SelectedItem?.ToString());
                }
            }
            catch (Exception ex)
            {
                UI_Out.M_instance.Output("模板写入失败", Color.Red);
                Log.SaveError(ex);
            }
        }
        internal void Click_Result_Dgv(DataGridViewCellEventArgs e)
        {
            // Shows the clicked result alone: redraws the current input image, draws that result's
            // contours and writes its decoded text at the row and column stored in the grid.
            try
            {
                // A header click reports row -1, which has no matching result.
                if (e.RowIndex == -1) { return; }
                UI_DataCode.Instance.hWindow_Final1.ClearWindow();
                int index = e.RowIndex;//根据左侧序号确定此时是那个对应的HObject

                // Keys are 1-based index strings set by ExeModule, so row 0 maps to key "1".
                HObject symbolXLDs = D_stringAndRegion[(e.RowIndex + 1).ToString()];
                UI_DataCode.Instance.hWindow_Final1.HobjectToHimage(inputImage);
                UI_DataCode.Instance.hWindow_Final1.DispObj(symbolXLDs);
                string str = UI_DataCode.Instance.dgv_barcodeFindResult.Rows[index].Cells[0].Value.ToString();
                double x = Convert.ToDouble(UI_DataCode.Instance.dgv_barcodeFindResult.Rows[index].Cells[3].Value);
                double y = Convert.ToDouble(UI_DataCode.Instance.dgv_barcodeFindResult.Rows[index].Cells[4].Value);
                // Cells 3 and 4 hold the center row and column formatted with two decimals; they
                // are parsed back and truncated to whole pixels for the text position.
                UI_DataCode.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetTposition((int)x, (int)y);
                UI_DataCode.Instance.hWindow_Final1.getHWindowControl().HalconWindow.WriteString(str);
            }
            catch (Exception ex)
            {
                M_instance.Output("匹配失败", Color.Red);
                Log.SaveError(ex);
            }
        }
        #endregion
        #region 方法执行
        /// <summary>
        /// 方法执行
        /// </summary>
        /// <returns></returns>
        public override bool ExeModule()
        {
            // Runs the search for one job step and reports success through the "模块运行状态" output.
            // The steps are: read the linked image and pose; build the search rectangle; reset the
            // result lists; search with ReadselctModel; draw, list and publish the codes.
            try
            {
                // With the module disabled nothing is searched, and the method still reports true.
                if (ModuleParam.IsUse)
                {
                    DeleteOutput();
                    if (UI_DataCode.Instance == null)
                    {
                        M_instance.OutputMsg("未实例，需要重新配置参数", Color.Red);
                        return false;
                    }
                    // 返回从零开始计算的CPU时间
                    HTuple start;
                    // CountSeconds returns seconds, and the elapsed time shown at the end is
                    // converted to milliseconds.
                    HOperatorSet.CountSeconds(out start);
                    // 获取上个模块传递的图片参数
                    Getimage();
                    if (SehRegion == null) SehRegion = new HRegion();
                    HTuple orient;
                    // In region mode the drawn rectangle is moved with the part when a pose is
                    // linked, so the code is still searched where it sits relative to the part.
                    if (searchRegionType != RegionType.全图搜索)//仿射变换               
                    {


                        HTuple ModelPoint2To3DRow;
                        HTuple ModelPoint2To3DCol;
                        HTuple ModelPoint3To3DRow;
                        HTuple ModelPoint3To3DCol;
                        // VectorAngleToRigid maps the teaching pose onto the current one, and the
                        // rectangle's two corners are moved with it. This needs a teaching pose
                        // stored by DataUp; an empty templatePose throws and the run fails.
                        // Example: teaching pose (100, 100, 0) and current pose (110, 120, 0) give
                        // a shift of 10 rows and 20 columns, so corner (50, 50) becomes (60, 70).
                        // GenRectangle1 then builds an axis-parallel rectangle, so a rotation
                        // moves the corners but does not tilt the rectangle.
                        if (point1.Point.X != 0)
                        {
                            HOperatorSet.VectorAngleToRigid(templatePose[0].Point.X, templatePose[0].Point.Y, templatePose[0].U
                            , point1.Point.X, point1.Point.Y, point1.U, out HTuple homImage);
                            HOperatorSet.AffineTransPixel(homImage, L_regions[0].getModelData()[0], L_regions[0].getModelData()[1]
                            , out ModelPoint2To3DRow, out ModelPoint2To3DCol);
                            HOperatorSet.AffineTransPixel(homImage, L_regions[0].getModelData()[2], L_regions[0].getModelData()[3]
                            , out ModelPoint3To3DRow, out ModelPoint3To3DCol);

                            SehRegion.GenRectangle1(ModelPoint2To3DRow[0], ModelPoint2To3DCol[0], ModelPoint3To3DRow[0], ModelPoint3To3DCol[0]);
                        }
                        else 
                        {
                            
                            // Without a pose the rectangle is used exactly as drawn.
                            ModelPoint2To3DRow = L_regions[0].getModelData()[0];
                            ModelPoint2To3DCol = L_regions[0].getModelData()[1];
                            ModelPoint3To3DRow = L_regions[0].getModelData()[2];
                            ModelPoint3To3DCol = L_regions[0].getModelData()[3];
                            SehRegion.GenRectangle1(ModelPoint2To3DRow[0], ModelPoint2To3DCol[0], ModelPoint3To3DRow[0], ModelPoint3To3DCol[0]);
                        }

                    }

                    // 创建结果集合
                    if (ResultsList == null) ResultsList = new List<CommonResult>();
                    // The list is cleared instead of replaced, so the same object already stored
                    // in ResultsDic is emptied as well.
                    if (ResultsList.Count > 0) ResultsList.Clear();
                    // 通知下个流程
                    if (unitCell.ResultsDic == null) unitCell.ResultsDic = new Dictionary<string, List<CommonResult>>();
                    // The first run stores the list itself under the module name; later runs empty
                    // whatever list is stored there.
                    if (!unitCell.ResultsDic.ContainsKey(ModuleParam.ModuleName))
                    {
                        // 添加到字典中
                        unitCell.ResultsDic.Add(ModuleParam.ModuleName, ResultsList);
                    }
                    else
                    {
                        // 清空原有的数据，然后添加新的数据
                        unitCell.ResultsDic[ModuleParam.ModuleName].Clear();
                    }
                    //长的检测流程图片没有运行过的判断
                    if (inputImage == null || !inputImage.IsInitialized())
                    {
                        M_instance.OutputMsg("图像异常", Color.Red);
                        AddOutPutParam("模块运行状态", DataType.Bool.ToString(), false);
                        return false;
                    }
                    if (searchRegionType != RegionType.全图搜索)//仿射变换               
                    {
                        // ReduceDomain replaces the stored input image. The search then sees only
                        // the rectangle, and later displays of inputImage use the reduced image
                        // until Getimage fetches a new one.
                        inputImage = inputImage.ReduceDomain(SehRegion);
                    }
                    if (L_result == null) L_result = new List<DataCodeResult>();
                    L_result.Clear();
                    // The search runs on the possibly reduced image and stops after CNum decoded
                    // codes; a ReadselctModel that holds no loaded model makes this throw and the
                    // run fails.
                    m_SymbolXLDs = inputImage.FindDataCode2d(ReadselctModel, "stop_after_result_num", CNum, out ResultHandles, out DecodedDataStrings);
                    if (Cboolxld)
                    {
                        if (UI_DataCode.Instance.Visible)
                            UI_DataCode.Instance.hWindow_Final1.DispObj(m_SymbolXLDs, "green");//显示检测的目标
                        else
                        {
                            // With the tool window closed the contours go to the main image
                            // window, unless Operatoolrun is set.
                            if (!Operatoolrun) GetImageWindowControl().hwc_imageWindow.DispObj(m_SymbolXLDs, "green");      // 显示结果
                        }
                        symbolxdl = new HXLD(m_SymbolXLDs);
                        AddOutPutParam("检测区域", DataType.Region.ToString(), symbolxdl);
                    }
                    // Orientations are returned for all results in the same order as
                    // DecodedDataStrings, so index i picks the angle of the i-th code.
                    HOperatorSet.GetDataCode2dResults(ReadselctModel, "all_results", "orientation", out orient);
                    for (int i = 0; i < DecodedDataStrings.Length; i++)
                    {
                        DataCodeResult dt = default(DataCodeResult);
                        dt.ResultString = DecodedDataStrings[i];
                        // SelectObj counts from 1, hence i + 1 for the i-th contour.
                        dt.DataXld = new HXLD(m_SymbolXLDs.SelectObj(i + 1));
                        // The three out values of AreaCenterXld are the center row, the center
                        // column and the contour point order, so DatacodeType holds the point
                        // order and the return value, the area, is not kept.
                        dt.DataXld.AreaCenterXld(out HTuple Row, out HTuple Col, out HTuple Type);
                        dt.DataRow = Row;
                        dt.DataCol = Col;
                        dt.DatacodeType = Type;
                        HOperatorSet.TupleSelect(orient, i, out HTuple phi);
                        dt.DataAngle = phi;
                        L_result.Add(dt);
                        if (Cboolstr)
                        {
                            //  利用HWindow_Final的Dispstr方法显示结果,默认为绿色
                            if (UI_DataCode.Instance.Visible)
                            {
                                if (Colors == null) Colors = "green";
                                // Each line of text sits 15 pixels below the previous one,
                                // starting at row 10: the first code at row 10, the second at 25.
                                UI_DataCode.Instance.hWindow_Final1.Dispstr(10 + 15 * i, 10, Colors, 10, "仿宋", dt.ResultString);
                            }
                            else
                            {
                                if (Colors == null) Colors = "green";
                                if (!Operatoolrun) GetImageWindowControl().hwc_imageWindow.Dispstr(10 + 15 * i, 10, Colors, 10, "仿宋", dt.ResultString);
                            }
                            // One DispString output per code, named by its 1-based index.
                            AddOutPutParam(Convert.ToString(i + 1), DataType.DispString.ToString(), $"80;0;{Colors};20;{dt.ResultString}");
                        }


                    }

                    if (D_stringAndRegion == null) D_stringAndRegion = new Dictionary<string, HObject>();
                    // Rebuilt on every run so its keys match the rows just written to the result
                    // grid.
                    D_stringAndRegion.Clear();
                    if (UI_DataCode.Instance.Visible)
                        UI_DataCode.Instance.dgv_barcodeFindResult.Rows.Clear();
                    //更新datagridview的结果
                    for (int i = 0; i < L_result.Count; i++)
                    {
                        if (UI_DataCode.Instance.Visible)
                        {

                            UI_DataCode.Instance.dgv_barcodeFindResult.Rows.Add();
                            UI_DataCode.Instance.dgv_barcodeFindResult.Rows[i].Cells[0].Value = L_result[i].ResultString;
                            UI_DataCode.Instance.dgv_barcodeFindResult.Rows[i].Cells[1].Value = L_result[i].ResultString.Length;
                            UI_DataCode.Instance.dgv_barcodeFindResult.Rows[i].Cells[2].Value = L_result[i].DatacodeType.ToString();
                            UI_DataCode.Instance.dgv_barcodeFindResult.Rows[i].Cells[3].Value = L_result[i].DataRow.ToString("0.00");
                            UI_DataCode.Instance.dgv_barcodeFindResult.Rows[i].Cells[4].Value = L_result[i].DataCol.ToString("0.00");
                            UI_DataCode.Instance.dgv_barcodeFindResult.Rows[i].Cells[5].Value = L_result[i].DataAngle.ToString("0.00");
                        }
                        D_stringAndRegion.Add((i + 1).ToString(), L_result[i].DataXld);
                        double delY = 0;
                        double delX = 0;

                        // Draws a 100-pixel arrow from each code's center in the direction of its
                        // angle, treated as degrees. Rows grow downward, so the four branches all
                        // end at row − 100·sin(a), column + 100·cos(a). Example: a = 30 gives delX
                        // 86.6 and delY 50, so the arrow ends 50 rows up and 86.6 columns right; a
                        // = 150 reduces to the same 30° with the column offset negated.
                        if (0 <= L_result[i].DataAngle && L_result[i].DataAngle <= 90)
                        {
                            delX = Math.Abs(100 * Math.Cos(new HTuple(L_result[i].DataAngle).TupleRad()));
                            delY = Math.Abs(100 * Math.Sin(new HTuple(L_result[i].DataAngle).TupleRad()));
                            if (UI_DataCode.Instance.Visible)
                                HOperatorSet.DispArrow(UI_DataCode.Instance.hWindow_Final1.getHWindowControl().HalconWindow, L_result[i].DataRow, L_result[i].DataCol, L_result[i].DataRow - delY, L_result[i].DataCol + delX, 1);
                            else
                                HOperatorSet.DispArrow(base.GetImageWindowControl().hwc_imageWindow.hWindowControl.HalconWindow, L_result[i].DataRow, L_result[i].DataCol, L_result[i].DataRow - delY, L_result[i].DataCol + delX, 1);
                        }
                        else if (L_result[i].DataAngle > 90 && L_result[i].DataAngle <= 180)
                        {
                            delX = 100 * Math.Cos(new HTuple(180 - L_result[i].DataAngle).TupleRad());
                            delY = 100 * Math.Sin(new HTuple(180 - L_result[i].DataAngle).TupleRad());
                            if (UI_DataCode.Instance.Visible)
                                HOperatorSet.DispArrow(UI_DataCode.Instance.hWindow_Final1.getHWindowControl().HalconWindow, L_result[i].DataRow, L_result[i].DataCol, L_result[i].DataRow - delY, L_result[i].DataCol - delX, 1);
                            else
                                HOperatorSet.DispArrow(base.GetImageWindowControl().hwc_imageWindow.hWindowControl.HalconWindow, L_result[i].DataRow, L_result[i].DataCol, L_result[i].DataRow - delY, L_result[i].DataCol - delX, 1);
                        }
                        else if (L_result[i].DataAngle < 0 && L_result[i].DataAngle >= -90)
                        {
                            delX = 100 * Math.Cos(new HTuple(Math.Abs(L_result[i].DataAngle)).TupleRad());
                            delY = 100 * Math.Sin(new HTuple(Math.Abs(L_result[i].DataAngle)).TupleRad());
                            if (UI_DataCode.Instance.Visible)
                                HOperatorSet.DispArrow(UI_DataCode.Instance.hWindow_Final1.getHWindowControl().HalconWindow, L_result[i].DataRow, L_result[i].DataCol, L_result[i].DataRow + delY, L_result[i].DataCol + delX, 1);
                            else
                                HOperatorSet.DispArrow(base.GetImageWindowControl().hwc_imageWindow.hWindowControl.HalconWindow, L_result[i].DataRow, L_result[i].DataCol, L_result[i].DataRow + delY, L_result[i].DataCol + delX, 1);
                        }
                        else if (L_result[i].DataAngle < -90 && L_result[i].DataAngle >= -180)
                        {
                            delX = Math.Abs(100 * Math.Cos(new HTuple(L_result[i].DataAngle + 180).TupleRad()));
                            delY = Math.Abs(100 * Math.Sin(new HTuple(L_result[i].DataAngle + 180).TupleRad()));
                            if (UI_DataCode.Instance.Visible)
                                HOperatorSet.DispArrow(UI_DataCode.Instance.hWindow_Final1.getHWindowControl().HalconWindow, L_result[i].DataRow, L_result[i].DataCol, L_result[i].DataRow + delY, L_result[i].DataCol - delX, 1);
                            else
                            {
                                // In this branch only, the main window is drawn into only when
                                // Solution.mainWindowStarted is set.
                                if (Solution.mainWindowStarted)
                                    HOperatorSet.DispArrow(base.GetImageWindowControl().hwc_imageWindow.hWindowControl.HalconWindow, L_result[i].DataRow, L_result[i].DataCol, L_result[i].DataRow + delY, L_result[i].DataCol - delX, 1);
                            }
                        }
                    }
                    //打开检测结果集合
                    if (L_result.Count > 0)
                    {
                        // One CommonResult per code; the Q_ fields carry the current pose only
                        // when a pose link is set, and the F_ fields carry the code's center,
                        // angle and text.
                        for (int i = 0; i < L_result.Count; i++)
                        {
                            commonResult = new CommonResult();
                            commonResult.ProjectId = ModuleParam.ProjectID;
                            commonResult.Tooltype = ModuleParam.tooltype;
                            if (Linkstring0 != null)
                            {
                                commonResult.Q_ROW = point1.Point.X;
                                commonResult.Q_COL = point1.Point.Y;
                                commonResult.Q_Angle = point1.U;
                            }
                            commonResult.F_ROW = L_result[i].DataRow;
                            commonResult.F_COL = L_result[i].DataCol;
                            commonResult.F_Angle = L_result[i].DataAngle;
                            commonResult.str = L_result[i].ResultString;
                            ResultsList.Add(commonResult);
                        }
                        // Stored again so the job's entry is this run's list even if another list
                        // was stored under the same name.
                        unitCell.ResultsDic[ModuleParam.ModuleName] = ResultsList;
                        AddOutPutParam("二维码集合", DataType.list.ToString(), L_result);
                        // The single-value outputs describe only the first code; all codes are in
                        // the list output.
                        AddOutPutParam("二维码", DataType.String.ToString(), L_result[0].ResultString);
                        AddOutPutParam("位置X", DataType.Double.ToString(), L_result[0].DataRow);
                        AddOutPutParam("位置Y", DataType.Double.ToString(), L_result[0].DataCol);
                        AddOutPutParam("角度", DataType.Double.ToString(), L_result[0].DataAngle);
                    }
                    else
                    {
                        try
                        {
                            // Finding no code counts as a failed run.
                            M_instance.Output("没有识别到二维码", Color.Red);
                        }
                        catch { }
                        AddOutPutParam("模块运行状态", DataType.Bool.ToString(), false);
                        return false;
                    }
                    // 返回总耗时
                    HTuple end;
                    HOperatorSet.CountSeconds(out end);
                    // Example: end − start = 0.0123 seconds shows as 12.3 milliseconds, rounded to
                    // five decimals.
                    if (UI_DataCode.Instance.Visible)
                        UI_DataCode.Instance.cTextBox1.TextStr = (Math.Round((double)(1000 * (end - start)), 5)).ToString();
                }
                AddOutPutParam("模块运行状态", DataType.Bool.ToString(), true);
                // 返回结果
                return true;
            }
            catch (Exception ex)
            {
                // Any exception during the run is logged and reported as a failed run instead of
                // reaching the job.
                Log.SaveError(ex);
                AddOutPutParam("模块运行状态", DataType.Bool.ToString(), false);
                try
                {
                    M_instance.Output("二维码检测失败", Color.Red);
                }
                catch { }
                return false;
            }
        }

        #endregion
        #region 反序列化方法

        [OnDeserializing]
        internal void OnDeserializingMethod(StreamingContext context)
        {
            // Runs before the fields are filled; DataCodelname is NonSerialized and would
            // otherwise stay null.
            DataCodelname = new List<string>();
        }
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            // Older or empty settings fall back to the DataCodeModel folder under the current
            // directory.
            if (DatacodeModel == string.Empty || DatacodeModel == null) DatacodeModel = Path.Combine(Environment.CurrentDirectory, @"DataCodeModel\");
            // Without a stored path the first numbered model is assumed; Name is null here, so the
            // file is "模板0.dcm" in that folder.
            if (Selectmodelpath == null || Selectmodelpath == string.Empty) Selectmodelpath = DatacodeModel + Name + "模板0.dcm";
            // When the handle came back null, it is rebuilt from the model file; a read failure is
            // only logged and leaves an empty handle, so later searches fail until a model is read
            // again.
            if (ReadselctModel == null)
            {
                ReadselctModel = new HDataCode2D();
                if (Selectmodelpath != null && Selectmodelpath != string.Empty)
                {
                    try
                    {
                        ReadselctModel.ReadDataCode2dModel(Selectmodelpath);
                    }
                    catch (Exception ex)
                    { Log.SaveError(ex); }
                }
            }
        }
        #endregion
    }
}
