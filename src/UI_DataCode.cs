/*
 * Binds the settings dialog to one DataCode module at a time. ShowModule stores the module, clears
 * the dialog's lists and ROIs, shows the form, and then has the module fetch its image and fill
 * the controls. Every handler reads the module field when it runs, so after ShowModule all
 * handlers act on the new module. Handlers that set a value go through Set, which drops the change
 * while module.Loadfrom is true. Closing by the user only hides the form, so the same form and its
 * handlers are reused.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ViewWindow.Model;

namespace ZenviNo
{
    /// <summary>
    /// The settings dialog of a 识别二维码 module. Its controls call the module's methods; while
    /// the module's LoadFrom fills them, their changes are not written back.
    /// </summary>
    public partial class UI_DataCode : Form
    {
        /// <summary>
        /// Set by the constructor to the most recently created form.
        /// </summary>
        internal static UI_DataCode Instance;
        /// <summary>
        /// The module the handlers act on. It is null until ShowModule runs, so a handler that
        /// fires before then would dereference null.
        /// </summary>
        internal DataCode module;

        public UI_DataCode()
        {
            InitializeComponent();
            Instance = this;
            // The list is refilled from the module's job on each drop-down, so it also shows
            // outputs added after the dialog opened.
            linkControls1.DropDown += (s, e) => linkControls1.Fill(module.GetJob());
            linkControls2.DropDown += (s, e) => linkControls2.Fill(module.GetJob());
            linkControls1.SelectedIndexChanged += (s, e) => Set(() => { module.Linkstring = (string)linkControls1.SelectedItem; module.Getimage(); });
            linkControls2.SelectedIndexChanged += (s, e) => Set(() => { module.Linkstring0 = (string)linkControls2.SelectedItem; module.Getimage(); module.DataUp(); });
            btn_selectPath.Click += (s, e) => module.Selectpath();
            btn_createModel.Click += (s, e) => module.CreateDataModel();
            // SelectedItem is null when the selection is cleared, for example by Items.Clear in
            // ShowModule, and then no model is read.
            Modelselect.SelectedIndexChanged += (s, e) => { if (Modelselect.SelectedItem != null) Set(module.ReadSelectModel); };
            btn_deleteModel.Click += (s, e) => module.DeleteModel();
            btn_writeModel.Click += (s, e) => module.WriteSelectModel();
            btn_standard.Click += (s, e) => module.OverSetModel("standard_recognition");
            btn_enhanced.Click += (s, e) => module.OverSetModel("enhanced_recognition");
            btn_maximum.Click += (s, e) => module.OverSetModel("maximum_recognition");
            cNumericUpDown6.ValueChanged += (s, e) => Set(() => module.CNum = (int)cNumericUpDown6.Value);
            comboBox1.SelectedIndexChanged += (s, e) => Set(() =>
            {
                module.Colors = (string)comboBox1.SelectedItem;
                // The item is parsed as an HTML colour, for example "#FF0000", which turns the box
                // red.
                comboBox1.BackColor = ColorTranslator.FromHtml(module.Colors);
            });
            cCheckBox2.CheckedChanged += (s, e) => Set(() => module.Cboolxld = cCheckBox2.Checked);
            cCheckBox3.CheckedChanged += (s, e) => Set(() => module.Cboolstr = cCheckBox3.Checked);
            cCheckBox4.CheckedChanged += (s, e) => Set(() => module.Cboolrec = cCheckBox4.Checked);
            // cRadioBox1 changes whenever either radio box is chosen.
            cRadioBox1.CheckedChanged += (s, e) => Set(() =>
            {
                // When whole-image search is chosen, the window shows no ROIs; otherwise it shows
                // the module's L_regions.
                module.searchRegionType = cRadioBox1.Checked ? RegionType.全图搜索 : RegionType.自定义区域;
                regions = cRadioBox1.Checked ? new List<ROI>() : module.L_regions;
            });
            btn_run.Click += (s, e) => module.ExeModule();
            dgv_barcodeFindResult.CellClick += (s, e) => module.Click_Result_Dgv(e);
            // Other close reasons, such as the application exiting, still close the form.
            FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); } };
        }

        /// <summary>
        /// The ROIs shown over the image: the module's search rectangle when 自定义区域 is chosen.
        /// </summary>
        internal List<ROI> regions
        {
            get => hWindow_Final1.viewWindow.ROIs;
            set => hWindow_Final1.viewWindow.ROIs = value;
        }

        void Set(Action change)
        {
            // A change made while Loadfrom is true is discarded, not deferred until loading ends.
            if (!module.Loadfrom) change();
        }

        /// <summary>
        /// Makes the module the dialog's own and shows its settings. The upstream pose is fetched
        /// before LoadFrom, which teaches it.
        /// </summary>
        internal void ShowModule(DataCode module)
        {
            this.module = module;
            Modelselect.Items.Clear();
            // The grids, link texts and ROIs are reset so that nothing from the previously shown
            // module remains.
            dataGridView1.Rows.Clear();
            dgv_barcodeFindResult.Rows.Clear();
            linkControls1.Text = module.Linkstring;
            linkControls2.Text = module.Linkstring0;
            regions = new List<ROI>();
            Show();
            module.Getimage();
            module.LoadFrom();
        }
    }
}
