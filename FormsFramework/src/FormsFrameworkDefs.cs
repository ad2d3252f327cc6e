namespace FormsFramework
{
	/// <summary>
	/// Definitions of FormsFramework; typeof(FormsFrameworkDefs).Assembly is this assembly.
	/// </summary>
	public static class FormsFrameworkDefs
	{
	}
}
