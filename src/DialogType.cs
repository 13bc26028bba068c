/// <summary>
/// Indexes DialogWin's texts array, so its order must match those strings.
/// </summary>
public enum DialogType
{
    NoGem,
    ShowRate,
}
