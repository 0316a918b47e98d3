namespace ZenviNo
{
    /// <summary>
    /// One result of a module for later modules: the upstream pose (Q_) and the found pose (F_).
    /// </summary>
    public class CommonResult
    {
        internal string ProjectId;
        internal string Tooltype;
        internal double Q_ROW, Q_COL, Q_Angle;
        internal double F_ROW, F_COL, F_Angle;
        internal string str;
    }
}
