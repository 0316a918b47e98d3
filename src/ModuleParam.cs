using System;

namespace ZenviNo
{
    /// <summary>
    /// A module's name, kind (its DisplayName), job (ProjectID) and whether it runs.
    /// </summary>
    [Serializable]
    public class ModuleParam
    {
        internal string ModuleName;
        internal string tooltype;
        internal string ProjectID;
        internal bool IsUse = true;
    }
}
