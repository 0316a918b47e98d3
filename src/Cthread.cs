using System;
using System.Collections.Generic;
using HalconDotNet;

namespace ZenviNo
{
    /// <summary>
    /// A job: its modules in order and the outputs they pass on, each with its DataType.
    /// </summary>
    [Serializable]
    public class Cthread
    {
        internal string jobName;
        internal List<ToolBase> modules = new List<ToolBase>();
        /// <summary>
        /// Name, DataType and value of each output, in the order they were added.
        /// </summary>
        internal List<Tuple<string, string, object>> outputs = new List<Tuple<string, string, object>>();
        [NonSerialized]
        internal Dictionary<string, List<CommonResult>> ResultsDic;

        internal Cthread(string jobName)
        {
            this.jobName = jobName;
        }

        internal static Cthread FindJobByName(string name) => Solution.Jobs.Find(j => j.jobName == name);

        /// <summary>
        /// The name of the first Image output.
        /// </summary>
        internal string GetoneImage() => outputs.Find(o => o.Item2 == DataType.Image.ToString())?.Item1;

        internal object GetOutPutParamByName(string name, DataType type) => outputs.Find(o => o.Item1 == name && o.Item2 == type.ToString())?.Item3;

        internal void AddOutPutParam(string name, string type, object value)
        {
            outputs.RemoveAll(o => o.Item1 == name);
            outputs.Add(Tuple.Create(name, type, value));
        }

        /// <summary>
        /// Shows the job's image in the main window, then runs each module in order.
        /// </summary>
        internal void Run()
        {
            if (GetOutPutParamByName(GetoneImage(), DataType.Image) is HImage image) UI_Tool.M_instance.hwc_imageWindow.HobjectToHimage(image);
            foreach (ToolBase module in modules) module.ExeModule();
        }
    }
}
