/// <summary>
/// Marks the default namespace of this assembly: ResourceUtils reads FormsFramework.Strings.
/// </summary>
[FrameworkBase.Business.Attributes.DefaultNamespace("FormsFramework")]
internal sealed class AssemblyInfo
{
}
