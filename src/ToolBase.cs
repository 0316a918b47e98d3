using System;
using System.ComponentModel;
using System.Reflection;

namespace ZenviNo
{
    /// <summary>
    /// A module of a job. It is created in the job selected in the main window, named after its
    /// DisplayName and its place in the job.
    /// </summary>
    [Serializable]
    public abstract class ToolBase
    {
        internal ModuleParam ModuleParam = new ModuleParam();
        /// <summary>
        /// While true, a run draws nothing on the main window.
        /// </summary>
        internal bool Operatoolrun;

        protected ToolBase()
        {
            ModuleParam.ProjectID = UI_Tool.M_instance.jobView.SelectedNode.Text;
            ModuleParam.tooltype = GetType().GetCustomAttribute<DisplayNameAttribute>().DisplayName;
            ModuleParam.ModuleName = ModuleParam.tooltype + (GetJob().modules.Count + 1);
        }

        public virtual bool ExeModule() => true;

        /// <summary>
        /// Adds or replaces this module's output, named "ModuleName.name" in its job.
        /// </summary>
        internal void AddOutPutParam(string name, string type, object value) => GetJob().AddOutPutParam(ModuleParam.ModuleName + "." + name, type, value);

        internal void DeleteOutput() => GetJob().outputs.RemoveAll(o => o.Item1.StartsWith(ModuleParam.ModuleName + "."));

        internal Cthread GetJob() => Cthread.FindJobByName(ModuleParam.ProjectID);

        internal UI_Tool GetImageWindowControl() => UI_Tool.M_instance;

        public override string ToString() => ModuleParam.ModuleName;
    }
}
