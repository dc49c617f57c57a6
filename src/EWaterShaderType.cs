/// <summary>
/// Selects one of three water shader variants, or None as the zero default.
/// </summary>
public enum eWaterShaderType
{
    None,
    WaterDiffuse,
    WaterHeightmap,
    WaterSimple,
}
