/// <summary>
/// Tiers are 100 apart: QualityManager steps one tier down by subtracting 100.
/// </summary>
public enum Quality
{
    Low = 100,
    Medium = 200,
    High = 300,
}
