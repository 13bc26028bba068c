public static class GlobalDefine
{
    /// <summary>
    /// Sprite names of the five patch items, indexed by patch id - 9001.
    /// </summary>
    public static readonly string[] FivePatchName = new string[] { "patch_1", "patch_2", "patch_3", "patch_4", "patch_5" };
}
