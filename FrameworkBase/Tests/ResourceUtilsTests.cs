/*
 * Checks ResourceUtils lookups in this assembly's string resources: plain keys, enum captions and
 * formatted messages. Then it covers missing keys, a missing custom resource file and a null
 * assembly. WarningsAppend is static state, so the test restores it in finally and later tests see
 * the default again.
 */
using System.Reflection;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using NUnit.Framework;

namespace FrameworkBase.Tests
{
	[TestFixture]
	public class ResourceUtilsTests
	{
		private static readonly Assembly _Assembly = typeof(ResourceUtils).Assembly;

		[Test]
		public void StringsAndEnumCaptions_AreRead()
		{
			Assert.AreEqual("Other messages:", ResourceUtils.StringGet("ExceptionUtils_OtherMessages", _Assembly));
			Assert.AreEqual("Information", ResourceUtils.StringGet(LogLevel.Info));
			Assert.AreEqual("The value is longer than 10 characters.", ResourceUtils.StringFormat(_Assembly, "BusinessObject_ErrorMessage_WrongLength", 10));
		}

		[Test]
		public void MissingKey_IsMarkedOrNull_MissingResourceFileThrows()
		{
			// While WarningsAppend is on, a missing key returns "null:" plus the key. StringFormat
			// appends each argument as {index}=value, and NotFound recognises the marker.
			Assert.AreEqual("null:No_Such_Key", ResourceUtils.StringGet("No_Such_Key", _Assembly));
			Assert.AreEqual("null:No_Such_Key {0}=7", ResourceUtils.StringFormat(_Assembly, "No_Such_Key", 7));
			Assert.IsTrue(ResourceUtils.NotFound(ResourceUtils.StringGet("No_Such_Key", _Assembly)));
			// With WarningsAppend off, the same missing key returns null instead of the marker.
			ResourceUtils.WarningsAppend = false;
			try
			{
				Assert.IsNull(ResourceUtils.StringGet("No_Such_Key", _Assembly));
			}
			finally
			{
				ResourceUtils.WarningsAppend = true;
			}
			// CustomStringGet throws ExceptionFramework here because the test expects this
			// assembly to have no custom resource file.
			Assert.Throws<ExceptionFramework>(() => ResourceUtils.CustomStringGet("ExceptionUtils_OtherMessages", _Assembly));
			Assert.Throws<ExceptionFrameworkArgument>(() => ResourceUtils.StringGet("ExceptionUtils_OtherMessages", null));
		}
	}
}
