/// <summary>
/// Marks the default namespace of this assembly: ResourceUtils reads FrameworkBase.Strings.
/// </summary>
[FrameworkBase.Business.Attributes.DefaultNamespace("FrameworkBase")]
internal sealed class AssemblyInfo
{
}
