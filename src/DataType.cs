namespace ZenviNo
{
    /// <summary>
    /// The kind of a job output. XYU marks an upstream position, one XYU or a List&lt;XYU&gt;.
    /// </summary>
    public enum DataType
    {
        Image,
        Region,
        DispString,
        list,
        String,
        Double,
        Bool,
        XYU,
    }
}
