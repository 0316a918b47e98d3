namespace ZenviNo
{
    /// <summary>
    /// Where a module searches: in its own rectangle or in the whole image.
    /// </summary>
    public enum RegionType
    {
        自定义区域,
        全图搜索,
    }
}
